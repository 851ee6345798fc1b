/*
 * Prepares an existing tax invoice for saving in a dialog. The invoice comes in through
 * SetInvoice, and the load started from the constructor fills the screen from it only if it has
 * been set by the time LoadDataAsync runs. Detail rows are copied into PreparationDetailViewModel
 * objects kept in _invoiceDetails and shown through _bindingSource, with a totals row over the
 * money columns. Editing the received amount or the settlement method runs SettlementCalculator
 * over those rows and writes the summary boxes. The shared _isRecalculating flag keeps these
 * handlers from re-entering while the form sets values itself, and saving copies everything onto
 * the entity and hands it to the service.
 */
using System;
using System.Windows.Forms;
using static Belvivex.App.Dtos.Session;
using Belvivex.App.Modules.TaxModule.Services;
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Utilities.Helpers;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belvivex.App.Modules.TaxModule.Enums;
using Belvivex.App.Modules.TaxModule.ViewModels;
using Belvivex.App.Modules.TaxModule.Utilities;
using Belvivex.App.Modules.TaxModule.Configs; //🔹 للوصول إلى Extensions
using System.Linq;
using Belvivex.App.Controls;

namespace Belvivex.App.Modules.TaxModule.Forms
{
    public partial class FrmTaxInvoicePrepration : BaseForm
    {
        // 🔹 حقن الخدمة
        private readonly ITaxInvoiceService _service;

        // ✅ BindingSource لإدارة القائمة
        private readonly BindingSource _bindingSource = new BindingSource();

        // الفاتورة الحالية
        private TaxInvoices _invoice;
        /// <summary>
        /// Starts empty so ConfigureGrid can bind to it, then is replaced by a new list on each
        /// load. Anything holding the old list reference stops seeing the rows.
        /// </summary>
        private List<PreparationDetailViewModel> _invoiceDetails = new();
        /// <summary>
        /// Re-entrancy guard shared by the load, the recalculation and the two change handlers.
        /// While it is true, handlers that fire because the code itself changed a control return
        /// without recalculating.
        /// </summary>
        private bool _isRecalculating = false;

        // تعريف الحدث
        public event Action DataUpdated;

        /// <summary>
        /// Constructor with Dependency Injection
        /// </summary>
        public FrmTaxInvoicePrepration(ITaxInvoiceService taxInvoiceService)
        {
            // Controls must exist before the initialization below touches them, so this runs
            // first.
            InitializeComponent();
            _service = taxInvoiceService;

            // The permission check, UI setup and data load run through this helper with a loading
            // message. The call is not awaited here.
            this.RunWithHiddenLoading(InitializeFormAsync, "جاري تحميل الفاتورة...");
        }

        /// <summary>
        /// فحص الصلاحيات ثم تجهيز الواجهة وتحميل البيانات
        /// </summary>
        private async Task InitializeFormAsync()
        {
            // Without permission, UI setup and loading are skipped entirely, so the form shows
            // empty controls until it closes itself.
            if (!CheckPermission()) return;

            ConfigureUiSettings();
            BindComboBoxes();
            await LoadDataAsync();
        }

        /// <summary>
        /// فحص الصلاحيات
        /// </summary>
        /// <returns>true إذا كان المستخدم لديه الصلاحية</returns>
        private bool CheckPermission()
        {
            // The denial is shown from the Shown event, so the message and Close happen only once
            // the form is on screen rather than inside construction.
            if (!PermissionService.Check(AppPermissions.Module_Tax_Operations_Save))
            {
                this.Shown += (s, e) =>
                {
                    CustomMessageBox.Show(
                        "ليس لديك صلاحية تجهيز فاتورة - Access Denied",
                        "صلاحيات", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Close();
                };
                return false;
            }
            return true;
        }

        /// <summary>
        /// إعداد الفاتورة قبل العرض - يُستدعى من الخارج
        /// </summary>
        public void SetInvoice(TaxInvoices invoice)
        {
            _invoice = invoice;
            // Every invoice prepared here is forced to the Taxable subject, and SaveInvoiceAsync
            // writes the same value again. The read-only subject box therefore always shows
            // Taxable's name after a load.
            _invoice.Ins = (int)Belvivex.App.Modules.TaxModule.Enums.TaxEnums.InvoiceSubject.Taxable;
        }

        /// <summary>
        /// تعيين إعدادات واجهة الحقول
        /// </summary>
        private void ConfigureUiSettings()
        {
            // 🔹 تطبيق التنسيق على الحقول
            sd.Enable();
            // The summary boxes first get the shared formatting from Enable. They are then made
            // read-only and disabled, so only sd remains editable among the amounts.
            cap.Enable();
            insp.Enable();
            tvop.Enable();
            tdis.Enable();

            // 🔹 الحقول المالية تكون للعرض فقط
            cap.ReadOnly = true;
            insp.ReadOnly = true;
            tvop.ReadOnly = true;
            tdis.ReadOnly = true;

            cap.Enabled = false;
            insp.Enabled = false;
            tvop.Enabled = false;
            tdis.Enabled = false;

            // These handlers are attached before BindComboBoxes fills bill2. Any change event
            // raised by that binding goes through the guards in the handlers.
            sd.TextChanged += sd_TextChanged;
            bill2.SelectedIndexChanged += bill2_SelectedIndexChanged;
            // The grid is built and bound here, before any rows exist, so it starts out bound to
            // the empty initial list.
            ConfigureGrid();

        }
        private void BindComboBoxes()
        {
            // Each combo is bound to an enum item list with Name as the text and Type as the
            // value. SelectedValue therefore holds the enum member itself, which the pattern
            // checks in CalculateSettlement and SaveInvoiceAsync depend on.
            bill.DataSource = AppEnumHelper.GetEnumItems<TaxEnums.InvoiceElectronicType>();
            bill.DisplayMember = AppConstants.Name;
            bill.ValueMember = AppConstants.Type;


            pattern.DataSource = AppEnumHelper.GetEnumItems<TaxEnums.InvoicePattern>();
            pattern.DisplayMember = AppConstants.Name;
            pattern.ValueMember = AppConstants.Type;

            bill2.DataSource = AppEnumHelper.GetEnumItems<TaxEnums.SettlementType>();
            bill2.DisplayMember = AppConstants.Name;
            bill2.ValueMember = AppConstants.Type;
        }

        private void ConfigureGrid()
        {
            // Columns are defined by hand and matched to view-model properties through
            // DataPropertyName. Turning off auto generation stops extra property columns from
            // appearing.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.Columns.Clear();

            // إضافة الأعمدة مع عرض العناوين
            AddColumn(AppConstants.Sstid, AppConstants.CTaxD001, 120);
            AddColumn(AppConstants.Sstt, AppConstants.CTaxD004, 180);
            AddColumn(AppConstants.Mu, AppConstants.CTaxD002, 80, alignCenter: true);
            AddColumn(AppConstants.Am, AppConstants.CTaxD005, 70, format: AppConstants.Format_Number, alignCenter: true);
            AddColumn(AppConstants.Fee, AppConstants.CTaxD006, 100, format: AppConstants.Number_Format_Integer);
            AddColumn(AppConstants.Prdis, AppConstants.CTaxD007, 90, format: AppConstants.Number_Format_Integer);
            AddColumn(AppConstants.Dis, AppConstants.CTaxD008, 110, format: AppConstants.Number_Format_Integer);
            AddColumn(AppConstants.Cop, AppConstants.CTaxD017, 110, format: AppConstants.Number_Format_Integer);
            AddColumn(AppConstants.Vra, AppConstants.CTaxD011, 80, format: AppConstants.Format_Number, alignCenter: true);
            AddColumn(AppConstants.Vam, AppConstants.CTaxD009, 100, format: AppConstants.Number_Format_Integer);
            AddColumn(AppConstants.Tsstam, AppConstants.CTaxD012, 120, format: AppConstants.Number_Format_Integer, alignBold: true);
            AddColumn(AppConstants.Vop, AppConstants.CTaxD016, 110, format: AppConstants.Number_Format_Integer);
            // Each column's Name doubles as its DataPropertyName and as the key used by
            // ColumnsToSum and by the edit handler, so the names must stay equal to the view-model
            // property names.
            AddColumn(AppConstants.Adis, AppConstants.CTaxD009, 110, format: AppConstants.Number_Format_Integer);
            AddColumn(AppConstants.InvoiceDetailNote, AppConstants.CTaxD010, 170);

            //  إعدادات المجموع
            dataGridView1.ShowTotals = true;
            dataGridView1.ColumnsToSum.Clear();
            // Only these eight columns get a value in the totals row. Fee, Vra and the text
            // columns are left out.
            dataGridView1.ColumnsToSum.AddRange(new[]
            {
                AppConstants.Am, AppConstants.Dis, AppConstants.Prdis, AppConstants.Adis,
                AppConstants.Vam, AppConstants.Tsstam, AppConstants.Vop, AppConstants.Cop
            });

            //  ربط البيانات
            _bindingSource.DataSource = _invoiceDetails;
            // The binding source stays the single data source for the grid. Later loads swap its
            // DataSource instead of rebinding the grid.
            dataGridView1.DataSource = _bindingSource;
        }

        private void AddColumn(string name, string header, int width, string format = null, bool alignCenter = false, bool alignBold = false)
        {
            // Every column shares a light grey background. Alignment, number format and bold font
            // are added only when the caller asks for them.
            DataGridViewCellStyle style = new DataGridViewCellStyle
            {
                BackColor = System.Drawing.Color.FromArgb(240, 240, 240),
                Alignment = alignCenter ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft
            };

            // تطبيق التنسيق إذا وُجد
            if (format != null) style.Format = format;

            // تطبيق الخط العريض إذا طُلب
            if (alignBold) style.Font = new System.Drawing.Font(AppConstants.AppFontName, 8.25f, System.Drawing.FontStyle.Bold);

            // Columns are created read-only, so values change through code rather than by typing
            // in cells.
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = name,
                HeaderText = header,
                DataPropertyName = name,
                Width = width,
                ReadOnly = true,
                DefaultCellStyle = style
            });
        }

        /// <summary>
        /// تحميل بيانات الفاتورة
        /// </summary>
        private async Task LoadDataAsync()
        {
            // Returns quietly when SetInvoice has not supplied an invoice, leaving every field
            // blank.
            if (_invoice == null) return;

            try
            {
                // The progress bar, grid and buttons are locked for the whole load. The finally
                // block unlocks them even after an error.
                SetUiLocked(true);

                // 🔹 حفظ معلومات الفاتورة في شريط المعلومات
                invno.Text = _invoice.InvoiceNumber.ToString();
                invd.Text = _invoice.InvoiceFdate;
                // A null subject shows the fallback text; otherwise the enum's display name is
                // shown.
                bill3.Text = _invoice.Ins == null ? AppConstants.CowDSTXT : AppEnumHelper.GetName((TaxEnums.InvoiceSubject)_invoice.Ins.Value);

                // الحصول على معلومات العميل
                var buyer = await _service.GetBuyerNameAsync(_invoice.Id); // 🔹 حقن الخدمة
                var name = _invoice.Bid ?? AppConstants.CTaxD000;
                // The buyer name returned by the service is combined with the invoice's Bid, and
                // each falls back to the same constant when null.
                var familyname = buyer ?? AppConstants.CTaxD000;

                // The fallback text is used only when both parts are blank. Otherwise they are
                // joined with the separator constant, and Trim removes spaces and '-' from both
                // ends so a separator made of those characters disappears when one side is empty.
                headord.Text = string.IsNullOrWhiteSpace(name) && string.IsNullOrWhiteSpace(familyname)
                    ? AppConstants.CowDSTXT
                    : (name + AppConstants.CTaxD222 + familyname).Trim(' ', '-');

                tbill.Text = _invoice.Tbill.ToString(AppConstants.Number_Format_Integer);
                tvam.Text = _invoice.Tvam.ToString(AppConstants.Number_Format_Integer);
                tax.Text = _invoice.Taxid ?? AppConstants.CTaxD000;

                // تعبئة الحقول النصية للملاحظات
                otherInvoiceNote.Text = _invoice.InvoiceNote;
                nti1.Text = _invoice.Nti1;
                nti2.Text = _invoice.Nti2;

                // The flag is raised while the combos are set, so bill2's change handler does not
                // recalculate before the detail rows are loaded.
                _isRecalculating = true;
                try
                {
                    if (_invoice.Inty.HasValue) bill.SelectedValue = (TaxEnums.InvoiceElectronicType)_invoice.Inty.Value;
                    if (_invoice.Inp.HasValue) pattern.SelectedValue = (TaxEnums.InvoicePattern)_invoice.Inp.Value;
                    // An invoice with no stored settlement method defaults to Cash, so
                    // CalculateSettlement always finds a SettlementType after a load.
                    if (_invoice.Setm.HasValue) bill2.SelectedValue = (TaxEnums.SettlementType)_invoice.Setm.Value;
                    else bill2.SelectedValue = TaxEnums.SettlementType.Cash;
                }
                finally
                {
                    _isRecalculating = false;
                }
                // ✅ تحميل التفاصيل وربطها بالجدول
                var details = await _service.GetInvoiceDetailsAsync(_invoice.Id);
                // Nullable stored amounts become 0 before being handed to InitializeFromExisting,
                // so the grid and the totals never see nulls.
                _invoiceDetails = details.Select(d =>
                {
                    var detail = new PreparationDetailViewModel
                    {
                        Id = d.Id,
                        Sstid = d.Sstid,
                        Sstt = d.Sstt,
                        Mu = d.Mu,
                        UnitName = d.UnitName,
                        InvoiceDetailNote = d.InvoiceDetailNote
                    };
                    detail.InitializeFromExisting(
                        d.Am ?? 0,
                        d.Fee ?? 0,
                        d.Dis ?? 0,
                        d.Vra ?? 0,
                        d.Prdis ?? 0,
                        d.Adis ?? 0,
                        d.Vam ?? 0,
                        d.Tsstam ?? 0,
                        d.Vop ?? 0,
                        d.Cop ?? 0
                    );
                    return detail;
                }).ToList();

                // _invoiceDetails now points to a new list, so the binding source must be pointed
                // at it again or the grid would keep showing the old empty list.
                _bindingSource.DataSource = _invoiceDetails;

                _isRecalculating = true;
                try
                {
                    // The received amount is seeded with the stored cash amount plus the stored
                    // tax share. With C# lifted addition the sum is null if either part is null.
                    // Raising the flag first keeps sd_TextChanged from recalculating, so the
                    // explicit call below runs exactly once.
                    sd.SetValue(_invoice.Cap + _invoice.Tvop);
                    CalculateSettlement();
                }
                finally
                {
                    _isRecalculating = false;
                }

                // Refreshes the grid and its totals row after the row values changed through the
                // settlement calculation.
                _bindingSource.ResetBindings(false); // لتحديث العرض

            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and the form stays open with whatever fields were
                // already filled.
                AppLogger.LogError(ex);
                DialogHelper.ShowError($"خطأ في تحميل بيانات الفاتورة: {ex.Message}", AppConstants.CTaxH020);
            }
            finally
            {
                SetUiLocked(false);
            }
        }

        private void RecalculateInvoiceAmounts()
        {
            // Drops nested calls triggered while a calculation or a load is already running, so
            // one user change leads to a single CalculateSettlement pass.
            if (_isRecalculating) return;

            _isRecalculating = true;
            try
            {
                CalculateSettlement();
            }
            finally
            {
                _isRecalculating = false;
            }
        }

        /// <summary>
        /// Gets its figures from SettlementCalculator, which works on the shared row list and can
        /// change the rows themselves. It then copies the summary values into the boxes. It returns
        /// early while bill2 has no SettlementType selected, for example before the combo is bound.
        /// </summary>
        private void CalculateSettlement()
        {
            // 1. تحديد طريقة الحساب (نقدي / آجل)
            if (bill2.SelectedValue is not TaxEnums.SettlementType settlementMethod)
            {
                return;
            }

            // 2. الخصم الخارجي (Disl)
            double? exDisl = sd.GetValue();

            // The value typed into sd is passed as the cash input, and preferCap asks the
            // calculator to favour it when splitting the amounts.
            var result = SettlementCalculator.CalculateAndAssign(
                settlementMethod,
                _invoiceDetails,
                capInput: exDisl, // تمرير الخصم الخارجي
                preferCap: true
            );

            // 3. تحديث حقول الملخص في واجهة المستخدم
            cap.SetValue(result.Cap);
            tvop.SetValue(result.Tvop);
            insp.SetValue(result.Insp);

            // The discount box shows the total tax minus the tax share of the payment, for example
            // 1500 − 900 = 600. For Cash and Deferred it is forced to 0 whatever the difference.
            double tdis_final = result.Tvam - result.Tvop;
            if (settlementMethod is TaxEnums.SettlementType.Cash or TaxEnums.SettlementType.Deferred)
            {
                tdis_final = 0;
            }
            tdis.SetValue(tdis_final);

            // 4. إعادة ربط البيانات لتحديث صف الإجمالي في الجدول
            _bindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Clamps the edited row's values, then recalculates. A negative amount, fee or rate
        /// becomes 0.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means a header cell rather than a data row.
            if (e.RowIndex < 0) return; // تجاهل صف الإجمالي (غير قابل للتحرير)

            var detail = dataGridView1.Rows[e.RowIndex].DataBoundItem as PreparationDetailViewModel;
            if (detail == null) return;

            var columnName = dataGridView1.Columns[e.ColumnIndex].Name;

            // تطبيق قيود العرض والخصم القصوى 
            if (columnName == AppConstants.Am && detail.Am < 0) detail.Am = 0;
            if (columnName == AppConstants.Fee && detail.Fee < 0) detail.Fee = 0;
            // When the Prdis column changes, Dis is kept within 0 to Prdis. For example, with
            // Prdis 500 a Dis of 700 becomes 500 and a Dis of −20 becomes 0.
            if (columnName == AppConstants.Prdis)
            {
                if (detail.Dis < 0) detail.Dis = 0;
                else if (detail.Dis > detail.Prdis) detail.Dis = detail.Prdis;
            }
            if (columnName == AppConstants.Vra && detail.Vra < 0) detail.Vra = 0;

            // بعد أي تغيير، يجب إعادة الحساب
            RecalculateInvoiceAmounts();
        }

        private void sd_TextChanged(object sender, EventArgs e)
        {
            // Ignores text set by the form itself during loading or recalculation, so only user
            // typing triggers a new settlement.
            if (_isRecalculating) return;
            RecalculateInvoiceAmounts();
        }

        // دالة تغيير الطريقة (bill2_SelectedIndexChanged)
        private void bill2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same guard as sd_TextChanged, so combo values set during the load do not trigger a
            // recalculation.
            if (_isRecalculating) return;
            RecalculateInvoiceAmounts();
        }

        /// <summary>
        /// حفظ الفاتورة بعد التجهيز والضريبة
        /// </summary>
        private async Task SaveInvoiceAsync()
        {
            // Validation runs in a fixed order: invoice, type, pattern, settlement method, then at
            // least one row. The first failure shows a warning and nothing is written to the
            // entity.
            if (_invoice == null)
            {
                DialogHelper.ShowError("لا توجد فاتورة", AppConstants.CTaxH020);
                return;
            }

            {
                // 🔹 1. التحقق من صحة الإدخالات
                if (bill.SelectedValue is not TaxEnums.InvoiceElectronicType invoiceElectronicType)
                {
                    DialogHelper.ShowWarning("يرجى اختيار نوع الفاتورة", AppConstants.CTaxH020);
                    return;
                }

                if (pattern.SelectedValue is not TaxEnums.InvoicePattern invoicePattern)
                {
                    DialogHelper.ShowWarning("يرجى اختيار نمط الفاتورة", AppConstants.CTaxH020);
                    return;
                }

                if (bill2.SelectedValue is not TaxEnums.SettlementType settlementType)
                {
                    DialogHelper.ShowWarning("يرجى اختيار شكل الفاتورة", AppConstants.CTaxH020);
                    return;
                }

                if (_invoiceDetails.Count == 0)
                {
                    DialogHelper.ShowWarning("يرجى إدخال صفوف للفاتورة", AppConstants.CTaxH020);
                    return;
                }

                // Locking comes after validation, so a failed check never leaves the UI locked.
                SetUiLocked(true);

                try
                {
                    // 🔹 2. حفظ نتائج الحساب في الفاتورة

                    // حفظ الملاحظات
                    _invoice.InvoiceNote = otherInvoiceNote.Text;
                    _invoice.Nti1 = nti1.Text;
                    _invoice.Nti2 = nti2.Text;

                    // حفظ التفاصيل الإضافية
                    _invoice.Inty = (int)invoiceElectronicType;
                    _invoice.Inp = (int)invoicePattern;
                    // The entity's fields are overwritten before the service call. If the update
                    // reports no change or throws, the in-memory invoice still holds the edited
                    // values.
                    _invoice.Ins = (int)TaxEnums.InvoiceSubject.Taxable;
                    _invoice.Setm = (int)settlementType;

                    // حفظ الحسابات من واجهة المستخدم
                    _invoice.Cap = cap.GetValue();
                    // The summary amounts are read back from the boxes that CalculateSettlement
                    // filled, not recomputed here.
                    _invoice.Insp = insp.GetValue();
                    _invoice.Tvop = tvop.GetValue();

                    // 🔹 تحديث إجماليات الفاتورة من التفاصيل
                    _invoice.Tprdis = _invoiceDetails.Sum(d => d.Prdis);
                    // Header totals are summed from the current rows. For example, rows with
                    // Tsstam 1000 and 2500 give Tbill 3500, and the same happens for discounts and
                    // tax.
                    _invoice.Tdis = _invoiceDetails.Sum(d => d.Dis);
                    _invoice.Tadis = _invoiceDetails.Sum(d => d.Adis);
                    _invoice.Tvam = _invoiceDetails.Sum(d => d.Vam);
                    _invoice.Tbill = _invoiceDetails.Sum(d => d.Tsstam);

                    // ✅ 1. تحديث كيانات التفاصيل داخل الكيان الرئيسي
                    _invoice.TaxInvoiceDetails = _invoiceDetails.Select(BuildTaxInvoiceDetail).ToList();

                    // ✅ 2. استدعاء الخدمة
                    bool success = await _service.UpdateInvoiceAsync(_invoice);

                    // A false result is treated as nothing to save. The form stays open and its
                    // result is left unchanged.
                    if (success)
                    {
                        // 🔹 4. تفعيل الحدث وإرسال البيانات
                        DataUpdated?.Invoke();

                        // Subscribers to DataUpdated are notified before the success message, and
                        // only after the service reports success.
                        DialogHelper.ShowSuccess("تم حفظ الفاتورة", AppConstants.TaxSuccessSave);
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    else
                    {
                        DialogHelper.ShowWarning("لا توجد تغييرات للحفظ", AppConstants.CTaxH020);
                    }
                }
                finally
                {
                    // Unlocks whether the update succeeded, reported no change or threw.
                    SetUiLocked(false);
                }
            }
        }

        /// <summary>
        /// تحويل صف التجهيز إلى كيان تفاصيل مع الاحتفاظ بالحقول الإضافية للصف الموجود
        /// </summary>
        private TaxInvoiceDetails BuildTaxInvoiceDetail(PreparationDetailViewModel d)
        {
            // Matches the stored row by Id in the invoice's current detail collection. The
            // caller's ToList finishes before that collection is replaced, so this lookup sees the
            // rows as loaded rather than the ones being built.
            var existing = _invoice.TaxInvoiceDetails.FirstOrDefault(x => x.Id == d.Id);

            // Only the fields edited on this form are taken from the view model. A row with no
            // stored match keeps the remaining fields at their defaults.
            var detail = new TaxInvoiceDetails
            {
                Id = d.Id,
                TaxInvoiceId = _invoice.Id,
                Sstid = d.Sstid,
                Sstt = d.Sstt,
                Am = d.Am,
                Mu = d.Mu,
                Fee = d.Fee,
                Prdis = d.Prdis,
                Dis = d.Dis,
                Adis = d.Adis,
                Vra = d.Vra,
                Vam = d.Vam,
                Cop = d.Cop,
                Vop = d.Vop,
                Tsstam = d.Tsstam,
                InvoiceDetailNote = d.InvoiceDetailNote
            };

            if (existing != null)
            {
                // Keeps the stored row's other fields, which this form does not show, so saving
                // does not clear them.
                TaxInvoiceDetailsExtensions.CopyAdditionalFieldsFrom(detail, existing);
            }

            return detail;
        }

        /// <summary>
        /// The async save runs through RunSafe with a label for the operation.
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e) => EventHandlerExtensions.RunSafe(SaveInvoiceAsync, "حفظ الفاتورة");

        /// <summary>
        /// شريط التقدم وقفل الواجهة خلال العمليات الطويلة
        /// </summary>
        /// <param name="isLocked">true لقفل الواجهة، false لفتحها</param>
        private void SetUiLocked(bool isLocked)
        {
            // 1. التحكم في مؤشر شريط التقدم (Marquee)
            progressBar1.Visible = isLocked;

            // 2. قفل شبكة التفاصيل (DataGridView)
            dataGridView1.Enabled = !isLocked;

            // 3. قفل مجموعة الأزرار
            buttonPanel.Enabled = !isLocked;
        }

        /// <summary>
        /// معالجة إغلاق الفورم بدون حفظ
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Closes with Cancel and writes nothing. Changes already made on screen are not copied
            // to the invoice.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, when there is one, before the base form
            // disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
