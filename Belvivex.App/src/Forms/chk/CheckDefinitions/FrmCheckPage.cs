/*
 * Shows one cheque book page in a dialog and, when not read-only, lets the user change its void
 * flag and description. The constructor stores the caller's CheckPages object and the two mode
 * flags, then sets which buttons show. On Load, LoadAsync reads the page's cheque book and bank
 * account through a short-lived DbContext for display only. Save validates, copies two fields into
 * the caller's object and closes with OK, while Cancel closes with Cancel. Save's visibility is
 * set three times in order: SetSecurity, then Mapper, then SetSecurity again at the end of
 * LoadAsync.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Chk.CheckDefinitions
{
  /// <summary>
  /// Dialog for one cheque book page; edits the passed CheckPages object in place, and the caller
  /// decides what to do after an OK result.
  /// </summary>
  public class FrmCheckPage : BaseForm
  {
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    /// <summary>
    /// Owned by the caller; only MapView writes to it, so it changes only after a successful Save.
    /// </summary>
    private readonly CheckPages _checkPage;
    private readonly bool _isNew;
    private readonly bool _isReadOnly;

    private IContainer components = null;
    private CheckBox chkIsVoid;
    private Button btnSave;
    private Button btnCancel;
    private TextBox txtId;
    private Label lblId;
    private TextBox txtCheckBookName;
    private Label lblCheckBookId;
    private TextBox txtPageSerialNo;
    private Label lblName;
    private TextBox txtCheckBookId;
    private TextBox txtCheckBookCode;
    private Label label2;
    private TextBox txtDescription;
    private Label label3;

    public FrmCheckPage(CheckPages checkPages, IDbContextFactory<DBContext> dbContextFactory, bool isNew = false, bool isReadOnly = false)
    {
      InitializeComponent();
      _checkPage = checkPages;
      _dbContextFactory = dbContextFactory;
      _isNew = isNew;
      // Assigned before Initialize because SetSecurity and Mapper both read _isReadOnly.
      _isReadOnly = isReadOnly;

      // Add mode shows only the label, while view and edit modes also show the page serial number.
      Text = _isNew ? Constants.LBLAddCheckBook : (_isReadOnly ? $"{Constants.LBLViewCheckBook}: {_checkPage.PageSerialNo}" : $"{Constants.LBLEditCheckBook}: {_checkPage.PageSerialNo}");
      Initialize();
    }

    private void Initialize()
    {
      SetSecurity();
      Mapper();  
    }

    private void SetSecurity()
    {
      // The same CheckPageAdd permission gates Save whether the page is new or being edited.
      btnSave.Visible = !_isReadOnly && Session.PermissionService.Check(Security.CheckPageAdd);
    }

    private void Mapper()
    {
      if (_isReadOnly)
      {
        txtId.ReadOnly = true;
        // The designer already makes this box read-only and nothing here makes it writable, so the
        // serial number can't be edited in any mode.
        txtPageSerialNo.ReadOnly = true;
        chkIsVoid.Enabled = false;
        btnSave.Visible = false;
      }
      else
      {
        // Makes Save visible whatever the permission; the later SetSecurity call in LoadAsync
        // hides it again when the check fails.
        chkIsVoid.Enabled = true;
        btnSave.Visible = true;
      }
    }

    private void FrmCheckPage_Load(object sender, EventArgs e)
    {
      // The async load runs through RunSafe, tagged with this handler's name.
      EventHandlerExtensions.RunSafe(() => LoadAsync(), nameof(FrmCheckPage_Load));
    }

    private async Task LoadAsync()
    {
      txtId.Text = _checkPage.Id.ToString();
      // A new context per load, disposed when the method returns, so the loaded entity is never
      // tracked beyond it.
      using var ctx = _dbContextFactory.CreateDbContext();
      // Loaded only to show the cheque book and bank account; the editable fields come from the
      // caller's object.
      var record = await ctx.CheckPages.Include(x=>x.CheckBook).ThenInclude(x=>x.BankAccount).FirstOrDefaultAsync(x => x.Id == _checkPage.Id);
      // When no row matches the Id, record is null and each box is set to an empty string.
      txtCheckBookCode.Text = record?.CheckBook?.BankAccount?.Code ?? string.Empty;
      // The bank account name goes into txtCheckBookId, the box beside the account code.
      txtCheckBookId.Text =  record?.CheckBook?.BankAccount?.Name ?? string.Empty;
      txtCheckBookName.Text = record?.CheckBook?.Name ?? string.Empty;
      txtPageSerialNo.Text = _checkPage.PageSerialNo.ToString();
      txtDescription.Text = _checkPage.Description;
      chkIsVoid.Checked = _checkPage.IsVoid;
      // Runs after the fields are filled, so the permission check sets the final visibility of
      // Save.
      SetSecurity();
      return;
    }

    private void btnSave_Click(object sender, EventArgs e)
    {
      // Validates first, so a rejected save leaves the caller's object unchanged.
      if (!CheckIntegrity())
        return;
      // Only IsVoid and Description are copied back; nothing here writes to the database.
      MapView();
      DialogResult = DialogResult.OK;
      Close();
    }

    private void MapView()
    {
      // Both branches copy the same two fields, so new and existing pages are mapped alike.
      if (_isNew)
      {
        _checkPage.IsVoid = chkIsVoid.Checked; 
        _checkPage.Description = txtDescription.Text;
        return;
      }

      _checkPage.IsVoid = chkIsVoid.Checked;
      _checkPage.Description = txtDescription.Text;
      return;
    }

    private bool CheckIntegrity()
    {
      // Checks the read-only name loaded from the database: 50 characters pass, 51 fail.
      if (txtCheckBookName.Text.Length > 50)
      {
        CustomMessageBox.Show(Constants.MsgCheckPageName50CharsOnly, Constants.PROJECTNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }

      // Empty or non-numeric text makes Convert.ToInt64 throw FormatException; zero and negative
      // values get the warning.
      if (Convert.ToInt64(txtPageSerialNo.Text) <= 0)
      {
        CustomMessageBox.Show(Constants.MsgCheckPageSerialNoMustBeGreaterZero, Constants.PROJECTNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }
      return true;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      // MapView runs only on Save, so cancelling leaves the caller's object as it was.
      DialogResult = DialogResult.Cancel;
      Close();
    }

    protected override void Dispose(bool disposing)
    {
      // InitializeComponent never assigns components, so it stays null and only the base disposal
      // runs.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Tab order follows the TabIndex values set here, and stacking follows the order of the
    /// Controls.Add calls.
    /// </summary>
    private void InitializeComponent()
    {
      chkIsVoid = new CheckBox();
      btnSave = new Button();
      btnCancel = new Button();
      txtId = new TextBox();
      lblId = new Label();
      txtCheckBookName = new TextBox();
      lblCheckBookId = new Label();
      txtPageSerialNo = new TextBox();
      lblName = new Label();
      txtCheckBookId = new TextBox();
      txtCheckBookCode = new TextBox();
      label2 = new Label();
      txtDescription = new TextBox();
      label3 = new Label();
      SuspendLayout();

      // chkIsVoid
      chkIsVoid.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      chkIsVoid.AutoSize = true;
      chkIsVoid.Location = new Point(115, 201);
      chkIsVoid.Name = "chkNotRemovable";
      chkIsVoid.Size = new Size(52, 18);
      chkIsVoid.TabIndex = 0;
      chkIsVoid.Text = Constants.LBLIsVoid;

      // btnSave
      btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btnSave.Location = new Point(326, 224);
      btnSave.Name = "btnSave";
      btnSave.Size = new Size(80, 30);
      btnSave.TabIndex = 1;
      btnSave.Text = Constants.BTNSave;
      btnSave.Click += btnSave_Click;

      // btnCancel
      btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btnCancel.Location = new Point(412, 224);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new Size(80, 30);
      btnCancel.TabIndex = 2;
      btnCancel.Text = Constants.BTNCancel;
      btnCancel.Click += btnCancel_Click;

      // txtId
      txtId.Location = new Point(115, 20);
      txtId.Name = "txtId";
      txtId.ReadOnly = true;
      txtId.Size = new Size(67, 22);
      txtId.TabIndex = 20;

      // lblId
      lblId.AutoSize = true;
      lblId.Location = new Point(59, 23);
      lblId.Name = "lblId";
      lblId.Size = new Size(50, 14);
      lblId.TabIndex = 21;
      lblId.Text = "ID";

      // txtCheckBookName
      txtCheckBookName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      txtCheckBookName.Location = new Point(115, 80);
      txtCheckBookName.Name = "txtCheckBookCode";
      txtCheckBookName.ReadOnly = true;
      txtCheckBookName.Size = new Size(377, 22);
      txtCheckBookName.TabIndex = 31;

      // lblCheckBookId
      lblCheckBookId.AutoSize = true;
      lblCheckBookId.Location = new Point(27, 83);
      lblCheckBookId.Name = "lblCheckBookCode";
      lblCheckBookId.Size = new Size(82, 14);
      lblCheckBookId.TabIndex = 29;
      lblCheckBookId.Text = Constants.LBLCheckBook;

      // txtPageSerialNo
      txtPageSerialNo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      txtPageSerialNo.Location = new Point(115, 110);
      txtPageSerialNo.Name = "txtCheckBookName";
      txtPageSerialNo.ReadOnly = true;
      txtPageSerialNo.Size = new Size(109, 22);
      txtPageSerialNo.TabIndex = 3;

      // lblName
      lblName.AutoSize = true;
      lblName.Location = new Point(17, 113);
      lblName.Name = "lblCheckBookName";
      lblName.Size = new Size(92, 14);
      lblName.TabIndex = 31;
      lblName.Text = Constants.LBLSerialNo;

      // txtCheckBookId
      txtCheckBookId.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      txtCheckBookId.Location = new Point(188, 50);
      txtCheckBookId.Name = "txtCheckBookId";
      txtCheckBookId.ReadOnly = true;
      txtCheckBookId.Size = new Size(304, 22);
      txtCheckBookId.TabIndex = 0;

      // txtCheckBookCode
      txtCheckBookCode.Location = new Point(115, 50);
      txtCheckBookCode.Name = "txtCheckBookId";
      txtCheckBookCode.ReadOnly = true;
      txtCheckBookCode.Size = new Size(67, 22);
      txtCheckBookCode.TabIndex = 30;

      // label2
      label2.AutoSize = true;
      label2.Location = new Point(31, 53);
      label2.Name = "label2";
      label2.Size = new Size(78, 14);
      label2.TabIndex = 32;
      label2.Text = Constants.LBLBankAccount;

      // txtDescription
      txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      txtDescription.Location = new Point(115, 140);
      txtDescription.Multiline = true;
      txtDescription.Name = "txtDescription";
      txtDescription.Size = new Size(377, 55);
      txtDescription.TabIndex = 33;

      // label3
      label3.AutoSize = true;
      label3.Location = new Point(55, 143);
      label3.Name = "label3";
      label3.Size = new Size(54, 14);
      label3.TabIndex = 34;
      label3.Text = Constants.LBLDescription;

      // Main form
      ClientSize = new Size(517, 272);

      Controls.Add(txtDescription);
      Controls.Add(label3);
      Controls.Add(label2);
      Controls.Add(txtCheckBookCode);
      Controls.Add(txtPageSerialNo);
      Controls.Add(lblName);
      Controls.Add(lblCheckBookId);
      Controls.Add(btnCancel);
      Controls.Add(btnSave);
      Controls.Add(chkIsVoid);
      Controls.Add(txtCheckBookId);
      Controls.Add(txtId);
      Controls.Add(lblId);
      Controls.Add(txtCheckBookName);

      Font = new Font(Constants.FontFamilyName, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
      FormBorderStyle = FormBorderStyle.Sizable;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "FrmCheckPage";
      StartPosition = FormStartPosition.CenterParent;

      Load += FrmCheckPage_Load;

      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
  }
}
