/*
 * Collects a problem report in a WinForms dialog and sends it. The constructor builds the
 * controls, then fills the read-only date, version, user and machine boxes and the category and
 * priority lists. A Submit click passes through EventHandlerExtensions.RunSafe and
 * ButtonHelper.RunSingleLockAsync into SubmitInternalAsync. That method validates the subject and
 * description, builds a ProblemReportData from the controls, resolves IProblemReportService from
 * Program.ServiceProvider and awaits the send. The form sets DialogResult.OK and closes only when
 * the send succeeds, while Cancel sets DialogResult.Cancel, and dragging the top panel with the
 * left button moves the window.
 */
namespace Belvivex.App.Forms.Ops.BelvivexCo
{
    using Belvivex.App.Controls;
    using Belvivex.App.Forms.Common;
    using Belvivex.App.Services.ops;
    using Belvivex.App.Utilities.Helpers;
    using Belvivex.App.Utilities.Logger;
    using Microsoft.Extensions.DependencyInjection;
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    /// <summary>
    /// Modal dialog that collects a problem report, fills the environment fields itself and sends
    /// the report through IProblemReportService.
    /// </summary>
    public class FrmProblemReport : BaseForm
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private Panel topPanel;
        private PictureBox picLogo;
        private Label lblTitle2;
        private Label lblNote;
        private Panel contentPanel;
        private Panel bottomPanel;
        private Button btnSubmit;
        private Button btnCancel;
        private Label lblSubject;
        private TextBox txtSubject;
        private Label lblDescription;
        private TextBox txtDescription;
        private Label lblCategory;
        private CustomComboBox cmbCategory;
        private Label lblPriority;
        private CustomComboBox cmbPriority;
        private Label lblEmail;
        private TextBox txtEmail;
        private Label lblSteps;
        private TextBox txtSteps;
        private Label lblDate;
        private TextBox txtDate;
        private Label lblVersion;
        private TextBox txtVersion;
        private Label lblUsername;
        private TextBox txtUsername;
        private Label lblPC;
        private TextBox txtPC;
        /// <summary>
        /// WM_NCLBUTTONDOWN is the Win32 message for a left press outside the client area, and
        /// HT_CAPTION is the hit-test code for the title bar; DragPanel_MouseDown sends the two
        /// together.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int HT_CAPTION = 0x0002;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because SetupForm writes to controls that it creates;
        /// in the other order SetupForm would hit null fields.
        /// </summary>
        public FrmProblemReport()
        {
            InitializeComponent();
            SetupForm();
        }

        #region Disposed
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        private void SetupForm()
        {
            // This runs after InitializeComponent, so CenterScreen replaces the CenterParent set
            // there.
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;

            // Local time, 24-hour clock, minutes but no seconds; this copy is for display only,
            // since SubmitInternalAsync formats its own timestamp.
            txtDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            txtVersion.Text = Application.ProductVersion;
            txtUsername.Text = Environment.UserName;
            txtPC.Text = Environment.MachineName;

            // AddRange appends, so SetupForm runs once per instance; calling it again would
            // duplicate the list items.
            cmbPriority.Items.AddRange(new[] { "Low", "Medium", "High", "Critical" });
            // With this item order, index 1 is "Medium"; reordering the list changes the default
            // priority.
            cmbPriority.SelectedIndex = 1;

            cmbCategory.Items.AddRange(new[] { "Technical", "UI/UX", "Performance", "Security", "Logic", "Other" });
            // Index 0 is "Technical".
            cmbCategory.SelectedIndex = 0;
        }
        #endregion

        #region Methods

        #region Submit Click
        /// <summary>
        /// Besides the click wired in InitializeComponent, Enter also reaches this handler because
        /// the form's AcceptButton is btnSubmit.
        /// </summary>
        private void BtnSubmit_Click(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(SubmitWithLockAsync, "Submit_Click");
        }

        private Task<bool> SubmitWithLockAsync()
        {
            // The helper receives both the button and the work; the bool it returns is the result
            // that SubmitInternalAsync produced.
            return ButtonHelper.RunSingleLockAsync(btnSubmit, SubmitInternalAsync);
        }
        #endregion

        #region SubmitInternalAsync
        /// <summary>
        /// Returns true only after a successful send has closed the form. It returns false on a
        /// validation stop, a false result from the service, or any exception.
        /// </summary>
        private async Task<bool> SubmitInternalAsync()
        {
            // Subject is checked before description; only the first empty field gets focus, and
            // nothing is sent.
            if (string.IsNullOrWhiteSpace(txtSubject.Text))
            {
                CustomMessageBox.Show("Please enter a title.", "Validation",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtSubject.Focus();
                return false;
            }

            if (string.IsNullOrWhiteSpace(txtDescription.Text))
            {
                CustomMessageBox.Show("Please enter a description.", "Validation",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDescription.Focus();
                return false;
            }

            // Set only after validation passes, so the finally block restores the text on every
            // path that changed it.
            btnSubmit.Text = "Sending...";

            try
            {
                // Date is read again at send time, so it can be later than the value shown in
                // txtDate. A missing selection sends "Other".
                var data = new ProblemReportData
                {
                    Title = txtSubject.Text.Trim(),
                    Description = txtDescription.Text.Trim(),
                    Category = cmbCategory.SelectedItem?.ToString() ?? "Other",
                    Priority = cmbPriority.SelectedItem?.ToString() ?? "Other",
                    Username = txtUsername.Text,
                    ComputerName = txtPC.Text,
                    Version = txtVersion.Text,
                    Date = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    Email = txtEmail.Text.Trim(),
                    Steps = txtSteps.Text.Trim()
                };

                // Resolved on each submit; GetRequiredService throws if the service is not
                // registered, and the catch below handles that.
                var service = Program.ServiceProvider.GetRequiredService<Belvivex.App.Services.ops.IProblemReportService>();
                // With WinForms' default context, the await resumes on the UI thread, so the
                // message boxes, DialogResult and Close that follow touch the controls from the
                // thread that created them.
                bool ok = await service.SendProblemReportAsync(data);

                if (ok)
                {
                    CustomMessageBox.Show("Thank you! The report has been sent to Belvivex team.",
                        "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The caller sees OK only after a successful send. On failure the dialog stays
                    // open and keeps the input.
                    DialogResult = DialogResult.OK;
                    Close();
                    // Even after Close, this return still runs the finally block, which resets the
                    // button text.
                    return true;
                }
                else
                {
                    CustomMessageBox.Show("Failed to send. Please check your connection.",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // No input is cleared here, so the user can retry with the same fields.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any error from building, resolving or sending is logged and shown, and the
                // dialog stays open.
                AppLogger.LogError(ex, "FrmProblemReport_SubmitClick");
                CustomMessageBox.Show("Error: " + ex.Message, "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // The early validation returns happen before the try and never changed the text,
                // so this reset covers exactly the paths after "Sending...".
                btnSubmit.Text = "Submit report";
            }
        }
        #endregion

        #region BtnCancel_Click
        /// <summary>
        /// Nothing is sent, and all typed text is discarded with the form.
        /// </summary>
        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        private void DragPanel_MouseDown(object? sender, MouseEventArgs e)
        {
            // Other mouse buttons do nothing, so a right-click on the panel does not start a move.
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                // ReleaseCapture frees the mouse from the panel, and the faked caption click makes
                // Windows move the form as the left button is dragged.
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// The three panels dock inside 524 client pixels: top takes 74 and bottom takes 50,
        /// leaving 524 − 74 − 50 = 400 for contentPanel. contentPanel is added first, so it sits at
        /// z-index 0 and is docked last, which is why Fill gets only the remainder. The
        /// StartPosition set near the end is overwritten later by SetupForm.
        /// </summary>
        private void InitializeComponent()
        {
            topPanel = new Panel();
            picLogo = new PictureBox();
            lblTitle2 = new Label();
            lblNote = new Label();
            contentPanel = new Panel();
            txtPC = new TextBox();
            lblPC = new Label();
            txtUsername = new TextBox();
            lblUsername = new Label();
            txtVersion = new TextBox();
            lblVersion = new Label();
            txtDate = new TextBox();
            lblDate = new Label();
            txtSteps = new TextBox();
            lblSteps = new Label();
            txtEmail = new TextBox();
            lblEmail = new Label();
            cmbPriority = new CustomComboBox();
            lblPriority = new Label();
            cmbCategory = new CustomComboBox();
            lblCategory = new Label();
            txtDescription = new TextBox();
            lblDescription = new Label();
            txtSubject = new TextBox();
            lblSubject = new Label();
            bottomPanel = new Panel();
            btnSubmit = new Button();
            btnCancel = new Button();
            topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picLogo).BeginInit();
            contentPanel.SuspendLayout();
            bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // topPanel
            // 
            topPanel.BackColor = Color.FromArgb(235, 242, 244);
            topPanel.Controls.Add(picLogo);
            topPanel.Controls.Add(lblTitle2);
            topPanel.Controls.Add(lblNote);
            topPanel.Dock = DockStyle.Top;
            topPanel.Font = new Font("Segoe UI", 9.2F);
            topPanel.ForeColor = Color.FromArgb(26, 46, 53);
            topPanel.Location = new Point(0, 0);
            topPanel.Name = "topPanel";
            topPanel.Size = new Size(600, 74);
            topPanel.TabIndex = 0;
            topPanel.MouseDown += DragPanel_MouseDown;
            // 
            // picLogo
            // 
            picLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            picLogo.BackColor = Color.FromArgb(235, 242, 244);
            picLogo.BackgroundImage = Belvivex.App.Properties.Resources.AppIcon48x48;
            picLogo.BackgroundImageLayout = ImageLayout.None;
            picLogo.ErrorImage = null;
            picLogo.Font = new Font("Segoe UI", 9.2F);
            picLogo.ForeColor = Color.FromArgb(26, 46, 53);
            picLogo.Location = new Point(12, 12);
            picLogo.Name = "picLogo";
            picLogo.Size = new Size(48, 48);
            picLogo.TabIndex = 2;
            picLogo.TabStop = false;
            // 
            // lblTitle2
            // 
            lblTitle2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTitle2.AutoSize = true;
            lblTitle2.BackColor = Color.Transparent;
            lblTitle2.Font = new Font("Segoe UI", 9.2F);
            lblTitle2.ForeColor = Color.FromArgb(26, 46, 53);
            lblTitle2.Location = new Point(484, 12);
            lblTitle2.Name = "lblTitle2";
            lblTitle2.Size = new Size(78, 22);
            lblTitle2.TabIndex = 0;
            lblTitle2.Text = "Send report";
            lblTitle2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblNote
            // 
            lblNote.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblNote.AutoSize = true;
            lblNote.BackColor = Color.Transparent;
            lblNote.Font = new Font("Segoe UI", 9.2F);
            lblNote.ForeColor = Color.FromArgb(26, 46, 53);
            lblNote.Location = new Point(342, 44);
            lblNote.Name = "lblNote";
            lblNote.Size = new Size(210, 22);
            lblNote.TabIndex = 1;
            lblNote.Text = "Help us serve better";
            lblNote.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // contentPanel
            // 
            contentPanel.BackColor = Color.FromArgb(235, 242, 244);
            contentPanel.Controls.Add(txtPC);
            contentPanel.Controls.Add(lblPC);
            contentPanel.Controls.Add(txtUsername);
            contentPanel.Controls.Add(lblUsername);
            contentPanel.Controls.Add(txtVersion);
            contentPanel.Controls.Add(lblVersion);
            contentPanel.Controls.Add(txtDate);
            contentPanel.Controls.Add(lblDate);
            contentPanel.Controls.Add(txtSteps);
            contentPanel.Controls.Add(lblSteps);
            contentPanel.Controls.Add(txtEmail);
            contentPanel.Controls.Add(lblEmail);
            contentPanel.Controls.Add(cmbPriority);
            contentPanel.Controls.Add(lblPriority);
            contentPanel.Controls.Add(cmbCategory);
            contentPanel.Controls.Add(lblCategory);
            contentPanel.Controls.Add(txtDescription);
            contentPanel.Controls.Add(lblDescription);
            contentPanel.Controls.Add(txtSubject);
            contentPanel.Controls.Add(lblSubject);
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.Font = new Font("Segoe UI", 9.2F);
            contentPanel.ForeColor = Color.FromArgb(26, 46, 53);
            contentPanel.Location = new Point(0, 74);
            contentPanel.Name = "contentPanel";
            contentPanel.Padding = new Padding(20, 20, 20, 10);
            contentPanel.Size = new Size(600, 400);
            contentPanel.TabIndex = 1;
            // 
            // txtPC
            // 
            txtPC.BackColor = Color.FromArgb(240, 245, 247);
            txtPC.BorderStyle = BorderStyle.None;
            txtPC.Font = new Font("Segoe UI", 9.2F);
            txtPC.ForeColor = Color.FromArgb(74, 93, 102);
            txtPC.Location = new Point(30, 362);
            txtPC.Name = "txtPC";
            txtPC.ReadOnly = true;
            txtPC.Size = new Size(215, 22);
            txtPC.TabIndex = 19;
            // 
            // lblPC
            // 
            lblPC.AutoSize = true;
            lblPC.BackColor = Color.Transparent;
            lblPC.Font = new Font("Segoe UI", 9.2F);
            lblPC.ForeColor = Color.FromArgb(26, 46, 53);
            lblPC.Location = new Point(249, 362);
            lblPC.Name = "lblPC";
            lblPC.Size = new Size(53, 22);
            lblPC.TabIndex = 18;
            lblPC.Text = "Device";
            lblPC.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtUsername
            // 
            txtUsername.BackColor = Color.FromArgb(240, 245, 247);
            txtUsername.BorderStyle = BorderStyle.None;
            txtUsername.Font = new Font("Segoe UI", 9.2F);
            txtUsername.ForeColor = Color.FromArgb(74, 93, 102);
            txtUsername.Location = new Point(30, 327);
            txtUsername.Name = "txtUsername";
            txtUsername.ReadOnly = true;
            txtUsername.Size = new Size(215, 22);
            txtUsername.TabIndex = 17;
            // 
            // lblUsername
            // 
            lblUsername.AutoSize = true;
            lblUsername.BackColor = Color.Transparent;
            lblUsername.Font = new Font("Segoe UI", 9.2F);
            lblUsername.ForeColor = Color.FromArgb(26, 46, 53);
            lblUsername.Location = new Point(249, 327);
            lblUsername.Name = "lblUsername";
            lblUsername.Size = new Size(36, 22);
            lblUsername.TabIndex = 16;
            lblUsername.Text = "User";
            lblUsername.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtVersion
            // 
            txtVersion.BackColor = Color.FromArgb(240, 245, 247);
            txtVersion.BorderStyle = BorderStyle.None;
            txtVersion.Font = new Font("Segoe UI", 9.2F);
            txtVersion.ForeColor = Color.FromArgb(74, 93, 102);
            txtVersion.Location = new Point(322, 362);
            txtVersion.Name = "txtVersion";
            txtVersion.ReadOnly = true;
            txtVersion.Size = new Size(198, 22);
            txtVersion.TabIndex = 15;
            // 
            // lblVersion
            // 
            lblVersion.AutoSize = true;
            lblVersion.BackColor = Color.Transparent;
            lblVersion.Font = new Font("Segoe UI", 9.2F);
            lblVersion.ForeColor = Color.FromArgb(26, 46, 53);
            lblVersion.Location = new Point(524, 362);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size(45, 22);
            lblVersion.TabIndex = 14;
            lblVersion.Text = "App version";
            lblVersion.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDate
            // 
            txtDate.BackColor = Color.FromArgb(240, 245, 247);
            txtDate.BorderStyle = BorderStyle.None;
            txtDate.Font = new Font("Segoe UI", 9.2F);
            txtDate.ForeColor = Color.FromArgb(74, 93, 102);
            txtDate.Location = new Point(322, 327);
            txtDate.Name = "txtDate";
            txtDate.ReadOnly = true;
            txtDate.RightToLeft = RightToLeft.Yes;
            txtDate.Size = new Size(198, 22);
            txtDate.TabIndex = 13;
            // 
            // lblDate
            // 
            lblDate.AutoSize = true;
            lblDate.BackColor = Color.Transparent;
            lblDate.Font = new Font("Segoe UI", 9.2F);
            lblDate.ForeColor = Color.FromArgb(26, 46, 53);
            lblDate.Location = new Point(524, 327);
            lblDate.Name = "lblDate";
            lblDate.Size = new Size(39, 22);
            lblDate.TabIndex = 12;
            lblDate.Text = "Date";
            lblDate.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtSteps
            // 
            txtSteps.BackColor = Color.FromArgb(255, 255, 255);
            txtSteps.BorderStyle = BorderStyle.None;
            txtSteps.Font = new Font("Segoe UI", 9.2F);
            txtSteps.ForeColor = Color.FromArgb(26, 46, 53);
            txtSteps.Location = new Point(30, 254);
            txtSteps.Multiline = true;
            txtSteps.Name = "txtSteps";
            txtSteps.RightToLeft = RightToLeft.Yes;
            txtSteps.Size = new Size(490, 60);
            txtSteps.TabIndex = 11;
            // 
            // lblSteps
            // 
            lblSteps.AutoSize = true;
            lblSteps.BackColor = Color.Transparent;
            lblSteps.Font = new Font("Segoe UI", 9.2F);
            lblSteps.ForeColor = Color.FromArgb(26, 46, 53);
            lblSteps.Location = new Point(524, 257);
            lblSteps.Name = "lblSteps";
            lblSteps.Size = new Size(46, 22);
            lblSteps.TabIndex = 10;
            lblSteps.Text = "Steps";
            lblSteps.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtEmail
            // 
            txtEmail.BackColor = Color.FromArgb(255, 255, 255);
            txtEmail.BorderStyle = BorderStyle.None;
            txtEmail.Font = new Font("Segoe UI", 9.2F);
            txtEmail.ForeColor = Color.FromArgb(26, 46, 53);
            txtEmail.Location = new Point(30, 219);
            txtEmail.Name = "txtEmail";
            txtEmail.RightToLeft = RightToLeft.Yes;
            txtEmail.Size = new Size(490, 22);
            txtEmail.TabIndex = 9;
            // 
            // lblEmail
            // 
            lblEmail.AutoSize = true;
            lblEmail.BackColor = Color.Transparent;
            lblEmail.Font = new Font("Segoe UI", 9.2F);
            lblEmail.ForeColor = Color.FromArgb(26, 46, 53);
            lblEmail.Location = new Point(524, 222);
            lblEmail.Name = "lblEmail";
            lblEmail.Size = new Size(42, 22);
            lblEmail.TabIndex = 8;
            lblEmail.Text = "Email";
            lblEmail.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cmbPriority
            // 
            cmbPriority.BackColor = Color.FromArgb(168, 203, 216);
            cmbPriority.DrawMode = DrawMode.OwnerDrawFixed;
            cmbPriority.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPriority.FlatStyle = FlatStyle.Flat;
            cmbPriority.Font = new Font("Segoe UI", 9.2F);
            cmbPriority.ForeColor = Color.FromArgb(26, 46, 53);
            cmbPriority.IntegralHeight = false;
            cmbPriority.ItemHeight = 19;
            cmbPriority.Location = new Point(30, 182);
            cmbPriority.MaxDropDownItems = 15;
            cmbPriority.Name = "cmbPriority";
            cmbPriority.RightToLeft = RightToLeft.Yes;
            cmbPriority.Size = new Size(490, 25);
            cmbPriority.TabIndex = 7;
            // 
            // lblPriority
            // 
            lblPriority.AutoSize = true;
            lblPriority.BackColor = Color.Transparent;
            lblPriority.Font = new Font("Segoe UI", 9.2F);
            lblPriority.ForeColor = Color.FromArgb(26, 46, 53);
            lblPriority.Location = new Point(524, 185);
            lblPriority.Name = "lblPriority";
            lblPriority.Size = new Size(49, 22);
            lblPriority.TabIndex = 6;
            lblPriority.Text = "Priority";
            lblPriority.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cmbCategory
            // 
            cmbCategory.BackColor = Color.FromArgb(168, 203, 216);
            cmbCategory.DrawMode = DrawMode.OwnerDrawFixed;
            cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCategory.FlatStyle = FlatStyle.Flat;
            cmbCategory.Font = new Font("Segoe UI", 9.2F);
            cmbCategory.ForeColor = Color.FromArgb(26, 46, 53);
            cmbCategory.IntegralHeight = false;
            cmbCategory.ItemHeight = 19;
            cmbCategory.Location = new Point(30, 145);
            cmbCategory.MaxDropDownItems = 15;
            cmbCategory.Name = "cmbCategory";
            cmbCategory.RightToLeft = RightToLeft.Yes;
            cmbCategory.Size = new Size(490, 25);
            cmbCategory.TabIndex = 5;
            // 
            // lblCategory
            // 
            lblCategory.AutoSize = true;
            lblCategory.BackColor = Color.Transparent;
            lblCategory.Font = new Font("Segoe UI", 9.2F);
            lblCategory.ForeColor = Color.FromArgb(26, 46, 53);
            lblCategory.Location = new Point(524, 148);
            lblCategory.Name = "lblCategory";
            lblCategory.Size = new Size(42, 22);
            lblCategory.TabIndex = 4;
            lblCategory.Text = "Type";
            lblCategory.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDescription
            // 
            txtDescription.BackColor = Color.FromArgb(255, 255, 255);
            txtDescription.BorderStyle = BorderStyle.None;
            txtDescription.Font = new Font("Segoe UI", 9.2F);
            txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtDescription.Location = new Point(30, 55);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.RightToLeft = RightToLeft.Yes;
            txtDescription.Size = new Size(490, 80);
            txtDescription.TabIndex = 3;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.BackColor = Color.Transparent;
            lblDescription.Font = new Font("Segoe UI", 9.2F);
            lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
            lblDescription.Location = new Point(524, 58);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new Size(38, 22);
            lblDescription.TabIndex = 2;
            lblDescription.Text = "Notes";
            lblDescription.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtSubject
            // 
            txtSubject.BackColor = Color.FromArgb(255, 255, 255);
            txtSubject.BorderStyle = BorderStyle.None;
            txtSubject.Font = new Font("Segoe UI", 9.2F);
            txtSubject.ForeColor = Color.FromArgb(26, 46, 53);
            txtSubject.Location = new Point(30, 20);
            txtSubject.Name = "txtSubject";
            txtSubject.RightToLeft = RightToLeft.Yes;
            txtSubject.Size = new Size(490, 22);
            txtSubject.TabIndex = 1;
            // 
            // lblSubject
            // 
            lblSubject.AutoSize = true;
            lblSubject.BackColor = Color.Transparent;
            lblSubject.Font = new Font("Segoe UI", 9.2F);
            lblSubject.ForeColor = Color.FromArgb(26, 46, 53);
            lblSubject.Location = new Point(524, 23);
            lblSubject.Name = "lblSubject";
            lblSubject.Size = new Size(43, 22);
            lblSubject.TabIndex = 0;
            lblSubject.Text = "Subject";
            lblSubject.TextAlign = ContentAlignment.MiddleRight;
            // 
            // bottomPanel
            // 
            bottomPanel.BackColor = Color.FromArgb(235, 242, 244);
            bottomPanel.Controls.Add(btnSubmit);
            bottomPanel.Controls.Add(btnCancel);
            bottomPanel.Dock = DockStyle.Bottom;
            bottomPanel.Font = new Font("Segoe UI", 9.2F);
            bottomPanel.ForeColor = Color.FromArgb(26, 46, 53);
            bottomPanel.Location = new Point(0, 474);
            bottomPanel.Name = "bottomPanel";
            bottomPanel.Padding = new Padding(20, 10, 20, 10);
            bottomPanel.Size = new Size(600, 50);
            bottomPanel.TabIndex = 2;
            // 
            // btnSubmit
            // 
            btnSubmit.BackColor = Color.FromArgb(168, 203, 216);
            btnSubmit.FlatAppearance.BorderSize = 0;
            btnSubmit.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnSubmit.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnSubmit.FlatStyle = FlatStyle.Flat;
            btnSubmit.Font = new Font("Segoe UI", 9.2F);
            btnSubmit.ForeColor = Color.FromArgb(26, 46, 53);
            btnSubmit.Location = new Point(126, 13);
            btnSubmit.Name = "btnSubmit";
            btnSubmit.Size = new Size(120, 27);
            btnSubmit.TabIndex = 0;
            btnSubmit.Text = "Submit report";
            btnSubmit.UseVisualStyleBackColor = false;
            btnSubmit.Click += BtnSubmit_Click;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font("Segoe UI", 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(30, 13);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(90, 27);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += BtnCancel_Click;
            // 
            // FrmProblemReport
            // 
            AcceptButton = btnSubmit;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(600, 524);
            Controls.Add(contentPanel);
            Controls.Add(bottomPanel);
            Controls.Add(topPanel);
            Font = new Font("Segoe UI", 10F);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new Size(616, 500);
            MinimumSize = new Size(616, 500);
            Name = "FrmProblemReport";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Send report";
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picLogo).EndInit();
            contentPanel.ResumeLayout(false);
            contentPanel.PerformLayout();
            bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

    }
}
