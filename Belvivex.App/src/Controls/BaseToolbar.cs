/*
 * Code-behind for a toolbar user control whose child controls come from the designer part. It
 * exposes those controls through read-only properties and forwards each control's click,
 * selection-change or text-change to a public event, raised with the toolbar itself as the sender.
 * It also keeps one ToolTip for all children and one shared context menu that can be hung on a
 * button. After a host form has subscribed to the events it needs, it calls
 * AutoHideUnusedButtonsAsync, which reads which events have subscribers and hides every control
 * whose event has none. The drop-down panels come back only after the message queue goes idle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace Belvivex.App.Controls
{
    public partial class BaseToolbar : UserControl
    {
        
        /// <summary>
        /// Shared by every child control; SetToolTip, GetToolTip and ClearToolTip all use the
        /// null-conditional operator on it, so if it were null they would do nothing or return an
        /// empty string instead of throwing.
        /// </summary>
        private ToolTip? toolTip;
        /// <summary>
        /// The order of the four steps matters: each later step reads controls or objects created
        /// by an earlier one.
        /// </summary>
        public BaseToolbar()
        {
            // Creates the child controls; every Btn*, Chk*, Cmb* and Txt* property only returns a
            // designer field, so before this call they would all return null.
            InitializeComponent();

            // Must exist before InitializeToolTips runs, otherwise every SetToolTip call there
            // would silently do nothing.
            toolTip = new ToolTip();
            
            InitializeToolTips();
            

            // Despite its name, this wires each child control's own event to the forwarding
            // handlers below; it does not build any menu items.
            InitializeContextMenu();
        }

        private void InitializeToolTips()
        {
           
            // Keys are the controls themselves, so listing the same control twice would throw
            // ArgumentException here and break construction. A control mapped to "" ends up with
            // no visible tip. Controls left out of the map, such as BtnCustom1, BtnSelectProduct
            // and the two date-clear buttons, get no tip from this method.
            var buttonToolTips = new Dictionary<Control, string>
        {
            {BtnHelp, Properties.Strings.ToolTipHelp},
            {BtnCopy, Properties.Strings.ToolTipCopy},
            {BtnFromDate, Properties.Strings.ToolTipFromDate},
            {BtnToDate, Properties.Strings.ToolTipToDate},
            {BtnSelectPerson, Properties.Strings.ToolTipSelectPerson},
            {BtnInvoiceSettlement, Properties.Strings.ToolTipInvoiceSettlement},
            {BtnPaymentMaturityCalculate, Properties.Strings.ToolTipPaymentMaturityCalculate},
            {BtnSearch, Properties.Strings.ToolTipSearch},
            {BtnCancelSearch, Properties.Strings.ToolTipCancelSearch},
            {BtnRefresh, Properties.Strings.ToolTipRefresh},
            {BtnAdd, Properties.Strings.ToolTipAdd},
            {BtnDelete, Properties.Strings.ToolTipDelete},
            {BtnView, Properties.Strings.ToolTipView},
            {BtnEdit, Properties.Strings.ToolTipEdit},
            {BtnSave, Properties.Strings.ToolTipSave},
            {BtnPersonWorkSheet, Properties.Strings.ToolTipPersonWorkSheet},
            {BtnAccountTurnover, Properties.Strings.ToolTipAccountTurnover},
            {BtnCustom2, Properties.Strings.ToolTipCustom2},
            {BtnCustom3, Properties.Strings.ToolTipCustom3},
            {BtnCustom4, Properties.Strings.ToolTipCustom4},
            {BtnToInvoice, Properties.Strings.ToolTipToInvoice},
            {BtnFromExcel, Properties.Strings.ToolTipFromExcel},
            {BtnFromExcelDetails, Properties.Strings.ToolTipFromExcelDetails},
            {BtnQuickPrint, Properties.Strings.ToolTipQuickPrint},
            {BtnPrintWithTemplate, Properties.Strings.ToolTipPrintWithTemplate},
            {BtnProfileView, Properties.Strings.ToolTipProfileView},
            {BtnDownload, Properties.Strings.ToolTipDownload},
            {BtnToPDF, Properties.Strings.ToolTipToPdf},
            {BtnToExcel, Properties.Strings.ToolTipToExcel},
            {BtnToChart, Properties.Strings.ToolTipToChart},
            {BtnPaste, Properties.Strings.ToolTipPaste},
            {TxtLiveSearch, ""},
            {BtnExit, ""},
            {ChkShowItem, ""},
        };

            // Goes through SetToolTip rather than the ToolTip directly, so null text becomes an
            // empty string.
            foreach (var kvp in buttonToolTips)
            {
                SetToolTip(kvp.Key, kvp.Value);
            }


        }

        /// <summary>
        /// Public so a host can replace the text set during construction, for example to describe a
        /// custom button. A null control is ignored and null text is stored as an empty string.
        /// </summary>
        public void SetToolTip(Control control, string text)
        {
            if (control == null) return;            
            toolTip?.SetToolTip(control, text ?? string.Empty);
        }

        
        /// <summary>
        /// Returns an empty string, never null, for a null control, a missing ToolTip or a control
        /// with no tip, which lets HasToolTip test a single case.
        /// </summary>
        public string GetToolTip(Control control)
        {
            if (control == null) return string.Empty;            
            return toolTip?.GetToolTip(control) ?? string.Empty;            
        }

       
        /// <summary>
        /// Setting an empty string is how the ToolTip component drops a control's tip; a null
        /// control is ignored.
        /// </summary>
        public void ClearToolTip(Control control)
        {
            if (control != null)
            {                
                toolTip?.SetToolTip(control, string.Empty);               
            }
        }

        
        /// <summary>
        /// True only for non-empty text, so the controls mapped to "" in InitializeToolTips report
        /// false.
        /// </summary>
        public bool HasToolTip(Control control)
        {
            return !string.IsNullOrEmpty(GetToolTip(control));
        }

        /// <summary>
        /// Each call to AttachContextMenuTo overwrites this, so it holds only the most recent
        /// button, even though several buttons may share the one menu.
        /// </summary>
        private Button? currentContextMenuTarget;

        /// <summary>
        /// Hooks the single shared menu onto a button. Hover mode opens it on MouseEnter and closes
        /// it shortly after MouseLeave; otherwise it opens on Click. Each call adds new handlers
        /// and does not remove earlier ones. Items come from SetContextMenuItems, which may be
        /// called before or after this method, because the show handlers check the item count only
        /// when they fire.
        /// </summary>
        public void AttachContextMenuTo(Button targetButton, bool showOnHover = false)
        {
            if (targetButton == null) return;

            // The designer creates the menu disabled, and IsContextMenuEnabled reads this flag, so
            // the show handlers below do nothing until some button has been attached.
            contextMenuStrip1.Enabled = true; 
            // Also gives the button the standard right-click behaviour, independent of the hover
            // or click handlers added below.
            targetButton.ContextMenuStrip = contextMenuStrip1;
            currentContextMenuTarget = targetButton;
            // Takes the font from the app-wide Dtos.Session at attach time; a later change to that
            // value is not picked up until the next attach.
            contextMenuStrip1.Font = Dtos.Session.FontNormal;

            if (showOnHover)
            {
                targetButton.MouseEnter += (s, e) =>
                {
                    if (IsContextMenuEnabled && contextMenuStrip1.Items.Count > 0)
                    {
                        // Right-aligns the menu with the button and opens it just below. Example:
                        // for a button 24 pixels wide and a menu 120 wide, x = 24 - 120 = -96, so
                        // the menu's right edge lines up with the button's right edge.
                        int x = targetButton.Width - contextMenuStrip1.Width;
                        contextMenuStrip1.Show(targetButton, new Point(x, targetButton.Height));
                    }
                };
                // The close is delayed so the pointer can travel from the button onto the menu
                // without the menu vanishing.
                targetButton.MouseLeave += (s, e) =>
                {
                    // A new 500 ms timer is made for each MouseLeave; it stops and disposes itself
                    // on its first tick, so it fires only once.
                    System.Windows.Forms.Timer closeTimer = new System.Windows.Forms.Timer { Interval = 500 };
                    closeTimer.Tick += (t, e) =>
                    {
                        closeTimer.Stop();
                        closeTimer.Dispose();
                        // Cursor.Position is in screen coordinates; the menu stays open while the
                        // pointer sits inside its bounds at the moment the timer fires.
                        if (!contextMenuStrip1.Bounds.Contains(Cursor.Position))
                        {
                            contextMenuStrip1.Close();
                        }
                    };
                    closeTimer.Start();
                };
            }
            else
            {
                // This runs in addition to the button's own Click wiring from
                // InitializeContextMenu, so one click both raises the toolbar event for that
                // button and opens the menu.
                targetButton.Click += (s, e) =>
                {
                    if (IsContextMenuEnabled && contextMenuStrip1.Items.Count > 0)
                    {
                        int x = targetButton.Width - contextMenuStrip1.Width;
                        contextMenuStrip1.Show(targetButton, new Point(x, targetButton.Height));
                    }
                };
            }
        }

        /// <summary>
        /// False until the first AttachContextMenuTo call, because the designer disables the strip.
        /// </summary>
        public bool IsContextMenuEnabled => contextMenuStrip1.Enabled;

        /// <summary>
        /// Replaces all items rather than appending. Calling it with no arguments leaves the menu
        /// empty, and the show handlers then skip showing it. Duplicate texts produce separate
        /// items that raise the same string.
        /// </summary>
        public void SetContextMenuItems(params string[] items)
        {
            contextMenuStrip1.Items.Clear();
            foreach (var item in items)
            {
                var menuItem = new ToolStripMenuItem(item);
                // The foreach variable is a fresh copy in each pass, so each item reports its own
                // text through ContextMenuItemClicked.
                menuItem.Click += (s, e) => OnContextMenuItemSelected(item);
                contextMenuStrip1.Items.Add(menuItem);
            }
        }


        #region Control Event Handlers
      
        /// <summary>
        /// Goes through the public properties, so it must run after InitializeComponent. Each
        /// control gets exactly one forwarding handler here; hosts subscribe to the toolbar's
        /// public events rather than to the inner controls.
        /// </summary>
        private void InitializeContextMenu()
        {
            
            BtnAdd.Click += BtnAdd_Click;
            BtnDelete.Click += BtnDelete_Click;
            BtnView.Click += BtnView_Click;
            BtnEdit.Click += BtnEdit_Click;
            BtnSave.Click += BtnSave_Click;
            BtnCopy.Click += BtnCopy_Click;
            BtnPaste.Click += BtnPaste_Click;
            BtnSearch.Click += BtnSearch_Click;
            BtnSelectProduct.Click += BtnSelectProduct_Click;
            BtnSelectPerson.Click += BtnSelectPerson_Click;
            CmbSelectType.SelectedIndexChanged += CmbSelectType_SelectedIndexChanged;
            CmbSelectType2.SelectedIndexChanged += CmbSelectType2_SelectedIndexChanged;
            CmbSelectType3.SelectedIndexChanged += CmbSelectType3_SelectedIndexChanged;
            CmbDatePeriod.SelectedIndexChanged += CmbDatePeriod_SelectedIndexChanged;
            CmbLevel.SelectedIndexChanged += CmbLevel_SelectedIndexChanged;
            ChkShowItem.CheckedChanged += ChkShowItem_CheckedChanged;
            ChkShowItem2.CheckedChanged += ChkShowItem2_CheckedChanged;
            ChkShowItem3.CheckedChanged += ChkShowItem3_CheckedChanged;
            BtnFromDate.Click += BtnFromDate_Click;
            BtnFromDateClear.Click += BtnFromDateClear_Click;
            BtnToDate.Click += BtnToDate_Click;
            BtnToDateClear.Click += BtnToDateClear_Click;
            BtnCustom1.Click += BtnCustom1_Click;
            BtnCustom2.Click += BtnCustom2_Click;
            BtnCustom3.Click += BtnCustom3_Click;
            BtnCustom4.Click += BtnCustom4_Click;
            BtnRefresh.Click += BtnRefresh_Click;
            BtnFromExcel.Click += BtnFromExcel_Click;
            BtnFromExcelDetails.Click += BtnFromExcelDetails_Click;
            BtnQuickPrint.Click += BtnQuickPrint_Click;
            BtnPrintWithTemplate.Click += BtnPrintWithTemplate_Click;
            BtnPaymentMaturityCalculate.Click += BtnPaymentMaturityCalculate_Click;
            BtnInvoiceSettlement.Click += BtnInvoiceSettlement_Click;
            BtnProfileView.Click += BtnProfileView_Click;
            BtnPersonWorkSheet.Click += BtnPersonWorkSheet_Click;
            BtnAccountTurnover.Click += BtnAccountTurnover_Click;
            BtnDownload.Click += BtnDownload_Click;
            BtnToPDF.Click += BtnToPDF_Click;
            BtnToExcel.Click += BtnToExcel_Click;
            BtnToChart.Click += BtnToChart_Click;
            BtnHelp.Click += BtnHelp_Click;
            BtnCancelSearch.Click += BtnCancelSearch_Click;            
            BtnExit.Click += BtnExit_Click;
            BtnToInvoice.Click += BtnToInvoice_Click;            
            TxtLiveSearch.TextChanged += TxtLiveSearch_TextChanged;

        }

        #region Select Handlers
        /// <summary>
        /// Combo and check-box changes are dropped while isInitializing is true, so a host can fill
        /// lists or set values without getting change events. Button clicks have no such guard.
        /// </summary>
        private void CmbSelectType_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (isInitializing) return;
            // Passes the toolbar as the sender, so a host that needs the new selection reads it
            // through the CmbSelectType property.
            CmbSelectTypeIndexChanged?.Invoke(this, e);
        }
        private void CmbSelectType2_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (isInitializing) return;
            CmbSelectType2IndexChanged?.Invoke(this, e);
        }
        private void CmbSelectType3_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (isInitializing) return;
            CmbSelectType3IndexChanged?.Invoke(this, e);
        }

        private void CmbDatePeriod_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (isInitializing) return;
            CmbDatePeriodIndexChanged?.Invoke(this, e);
        }

        private void CmbLevel_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (isInitializing) return;
            CmbLevelIndexChanged?.Invoke(this, e);
        }

        #endregion

        #region CheckBox Handlers
        /// <summary>
        /// The three check boxes start checked in the designer, so the first user click raises this
        /// with Checked set to false.
        /// </summary>
        private void ChkShowItem_CheckedChanged(object? sender, EventArgs e)
        {
            if (isInitializing) return;
            ShowItemChanged?.Invoke(this, e);
        }

        private void ChkShowItem2_CheckedChanged(object? sender, EventArgs e)
        {
            if (isInitializing) return;
            ShowItem2Changed?.Invoke(this, e);
        }

        private void ChkShowItem3_CheckedChanged(object? sender, EventArgs e)
        {
            if (isInitializing) return;
            ShowItem3Changed?.Invoke(this, e);
        }

        #endregion

        #region Date Picker Button Handlers
        /// <summary>
        /// The date buttons only raise events; the toolbar itself neither opens a picker nor writes
        /// into TxtFromDate or TxtToDate.
        /// </summary>
        private void BtnFromDate_Click(object? sender, EventArgs e)
        {
            FromDateClicked?.Invoke(this, e);
        }

        private void BtnFromDateClear_Click(object? sender, EventArgs e)
        {
            FromDateClearClicked?.Invoke(this, e);
        }

        private void BtnToDate_Click(object? sender, EventArgs e)
        {            
            ToDateClicked?.Invoke(this, e);
        }

        private void BtnToDateClear_Click(object? sender, EventArgs e)
        {           
            ToDateClearClicked?.Invoke(this, e);
        }

        #endregion

        #region Selection Buttons Handlers
        private void BtnSelectPerson_Click(object? sender, EventArgs e)
        {
            SelectPersonClicked?.Invoke(this, e);
        }

        private void BtnSelectProduct_Click(object? sender, EventArgs e)
        {
            SelectProductClicked?.Invoke(this, e);
        }
        #endregion
        private void BtnCustom1_Click(object? sender, EventArgs e)
        {
            BtnCustom1Clicked?.Invoke(this, e);
        }
        
        #region CRUD Buttons Handlers
        
        /// <summary>
        /// Each button handler has the same form: it raises the matching public event with the
        /// toolbar as the sender and passes the original EventArgs through unchanged.
        /// </summary>
        private void BtnAdd_Click(object? sender, EventArgs e)
        {
            AddClicked?.Invoke(this, e);
        }

        private void BtnDelete_Click(object? sender, EventArgs e)
        {
            DeleteClicked?.Invoke(this, e);
        }
        
        private void BtnView_Click(object? sender, EventArgs e)
        {
            ViewClicked?.Invoke(this, e);
        }

        private void BtnEdit_Click(object? sender, EventArgs e)
        {            
            EditClicked?.Invoke(this, e);
        }
        
        private void BtnSave_Click(object? sender, EventArgs e)
        {
            SaveClicked?.Invoke(this, e);
        }
        #endregion

        #region CopyPaste Handlers
        private void BtnCopy_Click(object? sender, EventArgs e)
        {
            CopyClicked?.Invoke(this, e);
        }
        
        private void BtnPaste_Click(object? sender, EventArgs e)
        {
            PasteClicked?.Invoke(this, e);
        }
        #endregion

        #region Custom Button Handlers
        private void BtnCustom2_Click(object? sender, EventArgs e)
        {          
            Custom2Clicked?.Invoke(this, e);
        }

        private void BtnCustom3_Click(object? sender, EventArgs e)
        {         
            Custom3Clicked?.Invoke(this, e);
        }

        private void BtnCustom4_Click(object? sender, EventArgs e)
        {
            Custom4Clicked?.Invoke(this, e);
        }

        private void BtnToInvoice_Click(object? sender, EventArgs e)
        {          
            ToInvoiceClicked?.Invoke(this, e);
        }

        private void BtnFromExcel_Click(object? sender, EventArgs e)
        {           
            FromExcelClicked?.Invoke(this, e);
        }

        private void BtnFromExcelDetails_Click(object? sender, EventArgs e)
        {
            FromExcelDetailsClicked?.Invoke(this, e);
        }
        #endregion

        #region Print Handlers
        private void BtnRefresh_Click(object? sender, EventArgs e)
        {           
            RefreshClicked?.Invoke(this, e);
        }

        private void BtnQuickPrint_Click(object? sender, EventArgs e)
        {           
            QuickPrintClicked?.Invoke(this, e);
        }

        private void BtnPrintWithTemplate_Click(object? sender, EventArgs e)
        {           
            // The event name differs from the button name: BtnPrintWithTemplate raises
            // PrintInTemplateClicked.
            PrintInTemplateClicked?.Invoke(this, e);
        }
        #endregion

        #region Specific Custom Buttons Handlers
        private void BtnPaymentMaturityCalculate_Click(object? sender, EventArgs e)
        {
            PaymentMaturityCalculateClicked?.Invoke(this, e);
        }

        private void BtnInvoiceSettlement_Click(object? sender, EventArgs e)
        {           
            InvoiceSettlementClicked?.Invoke(this, e);
        }

        private void BtnProfileView_Click(object? sender, EventArgs e)
        {            
            ProfileViewClicked?.Invoke(this, e);
        }

        private void BtnPersonWorkSheet_Click(object? sender, EventArgs e)
        {          
            PersonWorkSheetClicked?.Invoke(this, e);
        }

        private void BtnAccountTurnover_Click(object? sender, EventArgs e)
        {            
            AccountTurnoverClicked?.Invoke(this, e);
        }
        #endregion

        #region Download and Convert Handlers
        private void BtnDownload_Click(object? sender, EventArgs e)
        {            
            DownloadClicked?.Invoke(this, e);
        }

        private void BtnToPDF_Click(object? sender, EventArgs e)
        {           
            ToPDFClicked?.Invoke(this, e);
        }

        private void BtnToExcel_Click(object? sender, EventArgs e)
        {          
            ToExcelClicked?.Invoke(this, e);
        }

        private void BtnToChart_Click(object? sender, EventArgs e)
        {          
            ToChartClicked?.Invoke(this, e);
        }
        #endregion

        #region Search and Help and Exit Handlers
        private void BtnSearch_Click(object? sender, EventArgs e)
        {            
            SearchClicked?.Invoke(this, e);
        }

        private void BtnHelp_Click(object? sender, EventArgs e)
        {            
            HelpClicked?.Invoke(this, e);
        }

        private void BtnCancelSearch_Click(object? sender, EventArgs e)
        {
            CancelSearchClicked?.Invoke(this, e);
        }

        private void BtnExit_Click(object? sender, EventArgs e)
        {
            ExitClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Raised on every change to the text, including changes made in code, with no delay or
        /// batching.
        /// </summary>
        private void TxtLiveSearch_TextChanged(object? sender, EventArgs e)
        {
            LiveSearchChanged?.Invoke(this, e);
        }
        #endregion

        #endregion

        #region Control Events
                               
        // Date Picker Elements
        public Panel PnlFromDatePicker => fromDatePicker;
        public Panel PnlToDatePicker => toDatePicker;
        /// <summary>
        /// These properties hand out the live designer controls, so a host can change their text,
        /// items, visibility or enabled state directly.
        /// </summary>
        public MaskedTextBox TxtFromDate => fromDateTxt;
        public MaskedTextBox TxtToDate => toDateTxt;
        public Button BtnFromDate => fromDateBtn;
        public Button BtnToDate => toDateBtn;
        public Button BtnFromDateClear => fromDateClearBtn;
        public Button BtnToDateClear => toDateClearBtn;

        //De-Activating Switchs
        public Button BtnSearch => btnSearch;
        public Button BtnCustom1 => btnCustom1;
        public CheckBox ChkShowItem => chkShowItem;
        public CheckBox ChkShowItem2 => chkShowItem2;
        public CheckBox ChkShowItem3 => chkShowItem3;
        public Button BtnSelectPerson => btnSelectPerson;
        /// <summary>
        /// Exposes the read-only text box beside the person-select button under a different name;
        /// both names refer to the same control.
        /// </summary>
        public TextBox TxtSelectedFloatAccountName => selectedPersonTxt;        
        public Button BtnSelectProduct => btnSelectProduct;
        public TextBox TxtSelectedProductName=> selectedProductTxt;
        public Label LblSelectType => selectTypeLbl;
        /// <summary>
        /// Typed as ComboBox although the field is a CustomComboBox, so a host sees only the base
        /// ComboBox members through this property.
        /// </summary>
        public ComboBox CmbSelectType => cmbSelectType;
        public Panel PnlCmbSelectType => pnlCmbSelectType;
        public Label LblSelectType2 => selectTypeLbl2;
        public ComboBox CmbSelectType2 => cmbSelectType2;
        public Panel PnlCmbSelectType2 => pnlCmbSelectType2;
        public Label LblSelectType3 => selectTypeLbl3;
        public ComboBox CmbSelectType3 => cmbSelectType3;
        public Panel PnlCmbSelectType3 => pnlCmbSelectType3;
        public Label LblDatePeriod => datePeriodLbl;
        public ComboBox CmbDatePeriod => cmbDatePeriod;
        public Panel PnlCmbDatePeriod => pnlCmbDatePeriod;
        public ComboBox CmbLevel => cmbLevel;
        public Label LblLevel => levelLbl;
        public Panel PnlCmbLevel => pnlCmbLevel;
        public Button BtnCopy => btnCopy;
        public Button BtnPaste => btnPaste;
        public Button BtnAdd => btnAdd;
        public Button BtnDelete => btnDel;
        public Button BtnView => btnView;
        public Button BtnEdit => btnEdit;
        public Button BtnSave => btnSave;
        public Button BtnCustom2 => btnCustom2;
        public Button BtnCustom3 => btnCustom3;
        public Button BtnCustom4 => btnCustom4;
        public Button BtnToInvoice => btnToInvoice;
        public Button BtnFromExcel => btnFromExcel;
        public Button BtnFromExcelDetails => btnFromExcelDetails;
        public Button BtnRefresh => btnRefresh;
        public Button BtnQuickPrint => btnQuickPrint;
        public Button BtnPrintWithTemplate => btnPrintWithTemplate;
        public Button BtnPaymentMaturityCalculate => btnPaymentMaturityCalculate;
        public Button BtnInvoiceSettlement => btnInvoiceSettlement;
        public Button BtnProfileView => btnProfileView;
        public Button BtnPersonWorkSheet => btnPersonWorkSheet;
        public Button BtnAccountTurnover => btnAccountTurnover;
        public Button BtnDownload => btnDownload;
        public Button BtnToPDF => btnToPDF;
        public Button BtnToExcel => btnToExcel;
        public Button BtnToChart => btnToChart;
        public Button BtnHelp => btnHelp;
        public TextBox TxtLiveSearch => txtLiveSearch;
        public Button BtnCancelSearch => btnCancelSearch;        
        public Button BtnExit => btnExit;
        public Panel PnlSearch => searchPnl;
        public Label LblStatus => stsLbl;

        #endregion
        #region Control Event Handlers

        //From Date Events
        public event EventHandler? FromDateClicked;
        /// <summary>
        /// The events below are all null until a host subscribes. AutoHideUnusedButtonsAsync and
        /// HideUnusedControlsAsync read that null state to decide which controls to show, so
        /// subscribing after those methods have run does not bring a control back.
        /// </summary>
        public event EventHandler? FromDateClearClicked;

        // To Date Events
        public event EventHandler? ToDateClicked;
        public event EventHandler? ToDateClearClicked;

        // Search Event
        public event EventHandler? SearchClicked;

        // Custom Event Events
        public event EventHandler? BtnCustom1Clicked;

        //Switches Events
        public event EventHandler? ShowItemChanged;
        public event EventHandler? ShowItem2Changed;
        public event EventHandler? ShowItem3Changed;

        // Selection Buttons Events
        public event EventHandler? SelectPersonClicked;
        public event EventHandler? SelectProductClicked;

        // Selection ComboBox Events
        public event EventHandler? CmbSelectTypeIndexChanged;
        public event EventHandler? CmbSelectType2IndexChanged;
        public event EventHandler? CmbSelectType3IndexChanged;
        public event EventHandler? CmbDatePeriodIndexChanged;
        public event EventHandler? CmbLevelIndexChanged;

        //CopyPaste Button Events
        public event EventHandler? CopyClicked;
        public event EventHandler? PasteClicked;

        //CRUD Button Events
        public event EventHandler? AddClicked;
        public event EventHandler? DeleteClicked;
        public event EventHandler? ViewClicked;
        public event EventHandler? EditClicked;
        public event EventHandler? SaveClicked;

        //Custom Button Events
        public event EventHandler? Custom2Clicked;
        public event EventHandler? Custom3Clicked;
        public event EventHandler? Custom4Clicked;
        public event EventHandler? ToInvoiceClicked;
        public event EventHandler? FromExcelClicked;
        public event EventHandler? FromExcelDetailsClicked;

        //Print Button Events
        public event EventHandler? RefreshClicked;
        public event EventHandler? QuickPrintClicked;
        public event EventHandler? PrintInTemplateClicked;

        //Specific Button Events
        public event EventHandler? PaymentMaturityCalculateClicked;
        public event EventHandler? InvoiceSettlementClicked;
        public event EventHandler? ProfileViewClicked;
        public event EventHandler? PersonWorkSheetClicked;
        public event EventHandler? AccountTurnoverClicked;

        //Download - ConvertButtonEvents
        public event EventHandler? DownloadClicked;
        public event EventHandler? ToPDFClicked;
        public event EventHandler? ToExcelClicked;
        public event EventHandler? ToChartClicked;

        //Search-Help-Exit Button Events
        public event EventHandler? HelpClicked;
        public event EventHandler? CancelSearchClicked;       
        public event EventHandler? ExitClicked;

        //Search Text Box Event
        public event EventHandler? LiveSearchChanged;

        //Context Menu Item Event
        public class ContextMenuEventArgs : EventArgs
        {
            /// <summary>
            /// The visible text of the menu item that was clicked, exactly as passed to
            /// SetContextMenuItems.
            /// </summary>
            public string SelectedItem { get; }

            public ContextMenuEventArgs(string selectedItem)
            {
                SelectedItem = selectedItem;
            }
        }

        /// <summary>
        /// Raised for the shared menu regardless of which attached button opened it; the item text
        /// is the only thing that tells one choice from another.
        /// </summary>
        public event EventHandler<ContextMenuEventArgs>? ContextMenuItemClicked;

        private void OnContextMenuItemSelected(string item)
        {
            ContextMenuItemClicked?.Invoke(this, new ContextMenuEventArgs(item));
        }

        #endregion

        #region Long Term Stuffs

        /// <summary>
        /// Shows only the buttons whose events have subscribers,
        /// then hides the unused switches and panels.
        /// </summary>
        public async Task AutoHideUnusedButtonsAsync()
        {
            // Step 1: A button stays visible only when its event has a subscriber
            var allButtons = new Dictionary<Button, Delegate?>
    {
        { BtnFromDate, FromDateClicked },
        { BtnFromDateClear, FromDateClearClicked },
        { BtnToDate, ToDateClicked },
        { BtnToDateClear, ToDateClearClicked },
        { BtnSearch, SearchClicked },
        { BtnCustom1, BtnCustom1Clicked },
        { BtnSelectPerson, SelectPersonClicked },
        { BtnSelectProduct, SelectProductClicked },
        { BtnCopy, CopyClicked },
        { BtnPaste, PasteClicked },
        { BtnAdd, AddClicked },
        { BtnDelete, DeleteClicked },
        { BtnView, ViewClicked },
        { BtnEdit, EditClicked },
        { BtnSave, SaveClicked },
        { BtnCustom2, Custom2Clicked },
        { BtnCustom3, Custom3Clicked },
        { BtnCustom4, Custom4Clicked },
        { BtnToInvoice, ToInvoiceClicked },
        { BtnFromExcel, FromExcelClicked },
        { BtnFromExcelDetails, FromExcelDetailsClicked },
        { BtnRefresh, RefreshClicked },
        { BtnQuickPrint, QuickPrintClicked },
        { BtnPrintWithTemplate, PrintInTemplateClicked },
        { BtnPaymentMaturityCalculate, PaymentMaturityCalculateClicked },
        { BtnInvoiceSettlement, InvoiceSettlementClicked },
        { BtnProfileView, ProfileViewClicked },
        { BtnPersonWorkSheet, PersonWorkSheetClicked },
        { BtnAccountTurnover, AccountTurnoverClicked },
        { BtnDownload, DownloadClicked },
        { BtnToPDF, ToPDFClicked },
        { BtnToExcel, ToExcelClicked },
        { BtnToChart, ToChartClicked },
        { BtnHelp, HelpClicked },
        { BtnCancelSearch, CancelSearchClicked },
        { BtnExit, ExitClicked }
    };

            foreach (var kvp in allButtons)
            {
                // A button stays visible only if at least one handler is subscribed to its event.
                // Because each delegate was captured when the dictionary was built, subscriptions
                // made after this call are not seen. BtnCustom1, BtnSelectPerson and the others
                // listed are all handled the same way.
                kvp.Key.Visible = kvp.Value != null;
            }

            // Step 2: Hide switches and dropdown panels
            await HideUnusedControlsAsync();
        }

        /// <summary>
        /// Guard read by the combo-box and check-box forwarders; while true they raise nothing.
        /// </summary>
        private bool isInitializing = false; 

        /// <summary>
        /// Makes HideUnusedControlsAsync a one-time operation per toolbar instance.
        /// </summary>
        private bool unusedControlsHidden = false;

        /// <summary>
        /// Waits for the WinForms message queue to become idle, with a timeout
        /// to prevent hangs, then shows the dropdown panels that are in use.
        /// </summary>
        private async Task WaitForLayoutAsync()
        {
            // Completed by whichever comes first, the next Application.Idle or the one-second
            // timeout; TrySetResult makes the second attempt a harmless no-op.
            var tcs = new TaskCompletionSource<bool>();

            // Create a handler for Application.Idle (when message queue empties)
            EventHandler idleHandler = null!;
            // Declared as null first so the lambda can refer to itself and unsubscribe. If the
            // timeout fires first, this handler stays attached until the next idle, and then
            // removes itself.
            idleHandler = (s, e) =>
            {
                Application.Idle -= idleHandler; // Unsubscribe immediately
                tcs.TrySetResult(true);
            };

            Application.Idle += idleHandler;

            // Also set a timeout (e.g., 1 second) as a safety net
            var cts = new CancellationTokenSource(1000); // 1 second timeout
            // One second after the token source is created, this completes the task even if the
            // message queue never becomes idle.
            cts.Token.Register(() => tcs.TrySetResult(true));

            // When awaited on the UI thread, the continuation resumes there, so
            // ShowUsedDropDownPanels can touch the controls safely.
            await tcs.Task;

            // Done only after the wait, so the five drop-down panels reappear in one step after
            // the layout pass triggered by the hiding above.
            ShowUsedDropDownPanels();
        }

            /// <summary>
            /// Hides the date pickers, search panel, selection boxes and switches that have no subscribers.
            /// Runs only once per toolbar.
            /// </summary>
        private async Task HideUnusedControlsAsync()
        {
            // The flag is set before the await below, so a second call made while the first is
            // still waiting returns at once. Later calls to AutoHideUnusedButtonsAsync still
            // update button visibility but never reach these panels again.
            if (unusedControlsHidden) return;
            unusedControlsHidden = true;

            // Each of these controls is tied to one event. For example, PnlSearch is tied to
            // LiveSearchChanged and not SearchClicked, and the read-only name boxes follow the
            // select buttons' click events.
            PnlFromDatePicker.Visible = FromDateClicked != null;
            PnlToDatePicker.Visible = ToDateClicked != null;
            PnlSearch.Visible = LiveSearchChanged != null;            
            TxtSelectedFloatAccountName.Visible = SelectPersonClicked != null;
            TxtSelectedProductName.Visible = SelectProductClicked != null;

            ChkShowItem.Visible = ShowItemChanged != null;
            ChkShowItem2.Visible = ShowItem2Changed != null;
            ChkShowItem3.Visible = ShowItem3Changed != null;

            // All five drop-down panels are hidden without checking subscribers; the ones in use
            // are shown again by WaitForLayoutAsync.
            PnlCmbSelectType.Visible = false;
            PnlCmbSelectType2.Visible = false;
            PnlCmbSelectType3.Visible = false;
            PnlCmbLevel.Visible = false;
            PnlCmbDatePeriod.Visible = false;

            // The dropdown panels in use are shown again once the layout has settled
            await WaitForLayoutAsync();
        }

        /// <summary>
        /// Example: if a host subscribed only to CmbLevelIndexChanged, then after the wait
        /// PnlCmbLevel is the only drop-down panel left visible and the other four stay hidden.
        /// </summary>
        private void ShowUsedDropDownPanels()
        {
            PnlCmbSelectType.Visible = CmbSelectTypeIndexChanged != null;
            PnlCmbSelectType2.Visible = CmbSelectType2IndexChanged != null;
            PnlCmbSelectType3.Visible = CmbSelectType3IndexChanged != null;
            PnlCmbLevel.Visible = CmbLevelIndexChanged != null;
            PnlCmbDatePeriod.Visible = CmbDatePeriodIndexChanged != null;
        }
        #endregion

    }
}
