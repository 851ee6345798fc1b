/*
 * A modal Windows Forms dialog that creates a new hourly note or edits an existing one; the mode
 * depends on whether the held note's Id is above zero. The constructor builds the controls, hooks
 * the button and key handlers, then fills the controls from the note or from defaults. Saving
 * requires a non-blank Fdate, which edit mode takes from the note and add mode needs the caller to
 * set. Save copies the controls into the held note, writes it through a fresh context, and closes
 * with OK so the caller can read it back via GetNote.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.App.Forms.Ops.Calendar
{
    /// <summary>
    /// Modal form for adding and/or editing a single Hourly Note.
    /// </summary>
    public class FrmHourlyNoteEditor : BaseForm
    {
        /// <summary>
        /// The note being edited, never null after construction; on save it receives the control
        /// values, so GetNote returns the edited instance.
        /// </summary>
        private HourlyNotes _note;
        /// <summary>
        /// Used only by save, where each attempt creates and disposes its own context.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        private DateTime _eventDate;

        /// <summary>
        /// Runtime-only value, hidden from designer serialization; saving is refused while it is
        /// blank.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Fdate { get; set; } = string.Empty;

        /// <summary>
        /// For new notes this is stored on the note; on update it is copied to the held note but
        /// not onto the stored row.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime EventDate
        {
            get => _eventDate;
            set => _eventDate = value;
        }

        public FrmHourlyNoteEditor(HourlyNotes? note, IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            // A null argument becomes a fresh note, which PopulateData treats as add mode unless
            // its Id is above zero.
            _note = note ?? new HourlyNotes();
            // Must follow InitializeComponent, because the handlers and PopulateData use the
            // controls it creates.
            this.WireUpEvents();
            this.PopulateData();
        }

        private void WireUpEvents()
        {
            btnSave.Click += this.BtnSave_Click;
            btnCancel.Click += this.BtnCancel_Click;
            this.KeyDown += this.FrmHourlyNoteEditor_KeyDown;
        }

        private void PopulateData()
        {
            if (_note.Id > 0)
            {
                this.Text = "Update Hourly Operation Note";
                this.Fdate = _note.Fdate;
                this.EventDate = _note.EventDate;

                DateTime today = DateTime.Today;
                // Only time of day is stored, so today's date is prefixed to give the time-only
                // picker a full DateTime, e.g. 14:30 becomes today at 14:30.
                dtpStart.Value = today.Add(_note.StartTime);
                dtpEnd.Value = today.Add(_note.EndTime);
                txtTitle.Text = _note.Title;
                txtLocation.Text = _note.Location;
                txtDescription.Text = _note.Description;
                // Stored priority is 1-based and the combo index 0-based: priority 3 selects index
                // 2 (High); a null priority selects Low.
                cmbPriority.SelectedIndex = _note.Priority.HasValue ? _note.Priority.Value - 1 : 0;
            }
            else
            {
                this.Text = "Add Hourly Operation Note";
                DateTime now = DateTime.Now;
                // Rounds down to the current whole hour, e.g. 10:47 gives 10:00 to 11:00; after
                // 23:00 the end wraps to 00:00, which validation rejects until it is changed.
                dtpStart.Value = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
                dtpEnd.Value = dtpStart.Value.AddHours(1);
                cmbPriority.SelectedIndex = 0; // Default to Low
            }
        }

        private void BtnSave_Click(object? sender, EventArgs e)
        {
            if (!this.ValidateForm()) return;

            try
            {
                // Runs after validation, so title and time messages appear first.
                if (string.IsNullOrWhiteSpace(this.Fdate))
                {
                    MessageBox.Show("Cannot save notes. No valid system folder Fdate is mapped.", "Hourly Notes", MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                    return; 
                }
                
                _note.StartTime = dtpStart.Value.TimeOfDay;
                _note.EndTime = dtpEnd.Value.TimeOfDay;
                _note.Title = txtTitle.Text.Trim();
                _note.Location = txtLocation.Text.Trim();
                _note.Description = txtDescription.Text.Trim();
                // Inverse of the PopulateData mapping: index 0, 1, 2 saves as 1, 2, 3.
                _note.Priority = (byte)(cmbPriority.SelectedIndex + 1);
                _note.Fdate = this.Fdate;
                _note.EventDate = this.EventDate;
                
                // The current session's user is recorded on every save, edits included.
                _note.UserId = Session.Current.UserId;

                using var context = _dbContextFactory.CreateDbContext();
                // Updates reload the row by key and copy only the editable fields, leaving its
                // stored Fdate and EventDate as they were; if the row is gone, nothing changes and
                // the dialog still closes with OK.
                if (_note.Id > 0)
                {
                    HourlyNotes? existing = context.HourlyNotes.Find(_note.Id);
                    if (existing != null)
                    {
                        existing.StartTime = _note.StartTime;
                        existing.EndTime = _note.EndTime;
                        existing.Title = _note.Title;
                        existing.Location = _note.Location;
                        existing.Description = _note.Description;
                        existing.Priority = _note.Priority;
                        existing.UserId = _note.UserId;
                        context.HourlyNotes.Update(existing);
                    }
                }
                else context.HourlyNotes.Add(_note);
                
                context.SaveChanges();

                // Lets ShowDialog return OK to the caller.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // The form stays open with its input intact, so the user can retry.
                AppLogger.LogError(ex, "Failed to save hourly operation note record.");
                MessageBox.Show("System database write error. Ensure connections are healthy.", "Hourly Notes", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(txtTitle.Text))
            {
                MessageBox.Show("Event title is required.", "Hourly Notes", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtTitle.Focus();
                return false;
            }
            // Only times of day are compared, so a range crossing midnight such as 22:00 to 01:00
            // is rejected.
            if (dtpStart.Value.TimeOfDay >= dtpEnd.Value.TimeOfDay)
            {
                MessageBox.Show("End time must be later than start time.", "Hourly Notes", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                dtpStart.Focus();
                return false;
            }
            return true;
        }

        private void BtnCancel_Click(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void FrmHourlyNoteEditor_KeyDown(object? sender, KeyEventArgs e)
        {
            // Escape cancels like the Cancel button; Ctrl+Enter runs the full save path,
            // validation included.
            if (e.KeyCode == Keys.Escape) { DialogResult = DialogResult.Cancel; Close(); }
            if (e.KeyCode == Keys.Enter && e.Control) BtnSave_Click(sender, e);
        }

        public HourlyNotes GetNote() => _note;

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when disposing and only if it exists.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        // ---------------------------------------------------------------------
        // PROGRAMMATIC GUI LAYOUT COMPOSITION
        // ---------------------------------------------------------------------

        private IContainer components = null!;
        private TableLayoutPanel tlp = null!;
        private Label lblStartTime = null!;
        private DateTimePicker dtpStart = null!;
        private Label lblEndTime = null!;
        private DateTimePicker dtpEnd = null!;
        private Label lblTitle = null!;
        private TextBox txtTitle = null!;
        private Label lblLoc = null!;
        private TextBox txtLocation = null!;
        private Label lblDesc = null!;
        private TextBox txtDescription = null!;
        private Label lblPriority = null!;
        private FlowLayoutPanel flpButtons = null!;
        private Button btnCancel = null!;
        private Button btnSave = null!;
        private CustomComboBox cmbPriority = null!;

        /// <summary>
        /// Builds a two-column grid of a fixed 100-pixel label column and a stretching input
        /// column, with seven rows and a taller row for the multiline details box. The
        /// right-to-left button flow places Cancel to the right of Save. The Low, Medium, High item
        /// order must match the 1-based priority mapping used on load and save, and Save is the
        /// AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            tlp = new();
            lblStartTime = new();
            dtpStart = new();
            lblEndTime = new();
            dtpEnd = new();
            lblTitle = new();
            txtTitle = new();
            lblLoc = new();
            txtLocation = new();
            lblDesc = new();
            txtDescription = new();
            lblPriority = new();
            cmbPriority = new();
            flpButtons = new();
            btnCancel = new();
            btnSave = new();
            
            tlp.SuspendLayout();
            flpButtons.SuspendLayout();
            this.SuspendLayout();

            tlp.BackColor = Color.FromArgb(235, 242, 244);
            tlp.ColumnCount = 2;
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F)); // Labels
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F)); // Inputs

            // Row Styles
            tlp.RowCount = 7;
            tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
            tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));

            tlp.Controls.Add(lblStartTime, 0, 0);
            tlp.Controls.Add(dtpStart, 1, 0);
            tlp.Controls.Add(lblEndTime, 0, 1);
            tlp.Controls.Add(dtpEnd, 1, 1);
            tlp.Controls.Add(lblTitle, 0, 2);
            tlp.Controls.Add(txtTitle, 1, 2);
            tlp.Controls.Add(lblLoc, 0, 3);
            tlp.Controls.Add(txtLocation, 1, 3);
            tlp.Controls.Add(lblDesc, 0, 4);
            tlp.Controls.Add(txtDescription, 1, 4);
            tlp.Controls.Add(lblPriority, 0, 5);
            tlp.Controls.Add(cmbPriority, 1, 5);
            tlp.Controls.Add(flpButtons, 1, 6);
            tlp.Dock = DockStyle.Fill;
            tlp.Font = new Font(DefaultFont.FontFamily, 9.2F);
            tlp.ForeColor = Color.FromArgb(26, 46, 53);
            tlp.Location = new Point(0, 0);
            tlp.Name = "tlpMain";
            tlp.Padding = new Padding(10);
            tlp.Size = new Size(450, 320);
            tlp.TabIndex = 0;

            // Row 0: Start Time
            lblStartTime.Anchor = AnchorStyles.Left;
            lblStartTime.AutoSize = true;
            lblStartTime.BackColor = Color.Transparent;
            lblStartTime.Font = new Font(DefaultFont.FontFamily, 9.2F);
            lblStartTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblStartTime.Text = "Start Time:";
            lblStartTime.TextAlign = ContentAlignment.MiddleLeft;
            lblStartTime.Location = new Point(359, 16);
            lblStartTime.Name = "lblStartTime";
            lblStartTime.Size = new Size(78, 22);
            lblStartTime.TabIndex = 0;

            dtpStart.Anchor = AnchorStyles.Left;
            dtpStart.BackColor = Color.FromArgb(235, 242, 244);
            dtpStart.CalendarMonthBackground = Color.FromArgb(255, 255, 255);
            dtpStart.CalendarTitleBackColor = Color.FromArgb(26, 122, 143);
            dtpStart.Font = new Font(DefaultFont.FontFamily, 9.2F);
            dtpStart.ForeColor = Color.FromArgb(26, 46, 53);
            dtpStart.Format = DateTimePickerFormat.Time;
            dtpStart.Location = new Point(217, 14);
            dtpStart.Name = "dtpStart";
            dtpStart.ShowUpDown = true;
            dtpStart.Size = new Size(120, 27);
            dtpStart.TabIndex = 1;

            // Row 1: End Time
            lblEndTime.Anchor = AnchorStyles.Left;
            lblEndTime.AutoSize = true;
            lblEndTime.BackColor = Color.Transparent;
            lblEndTime.Font = new Font(DefaultFont.FontFamily, 9.2F);
            lblEndTime.ForeColor = Color.FromArgb(26, 46, 53);
            lblEndTime.Text = "End Time:";
            lblEndTime.TextAlign = ContentAlignment.MiddleLeft;
            lblEndTime.Location = new Point(365, 51);
            lblEndTime.Name = "lblEndTime";
            lblEndTime.Size = new Size(72, 22);
            lblEndTime.TabIndex = 2;

            dtpEnd.Anchor = AnchorStyles.Left;
            dtpEnd.BackColor = Color.FromArgb(235, 242, 244);
            dtpEnd.CalendarMonthBackground = Color.FromArgb(255, 255, 255);
            dtpEnd.CalendarTitleBackColor = Color.FromArgb(26, 122, 143);
            dtpEnd.Font = new Font(DefaultFont.FontFamily, 9.2F);
            dtpEnd.ForeColor = Color.FromArgb(26, 46, 53);
            dtpEnd.Format = DateTimePickerFormat.Time;
            dtpEnd.Location = new Point(217, 49);
            dtpEnd.Name = "dtpEnd";
            dtpEnd.ShowUpDown = true;
            dtpEnd.Size = new Size(120, 27);
            dtpEnd.TabIndex = 3;

            // Row 2: Title
            lblTitle.Anchor = AnchorStyles.Left;
            lblTitle.AutoSize = true;
            lblTitle.BackColor = Color.Transparent;
            lblTitle.Font = new Font(DefaultFont.FontFamily, 9.2F);
            lblTitle.ForeColor = Color.FromArgb(26, 46, 53);
            lblTitle.Text = "Description:";
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            lblTitle.Location = new Point(394, 86);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(43, 22);
            lblTitle.TabIndex = 4;

            txtTitle.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtTitle.BackColor = Color.FromArgb(255, 255, 255);
            txtTitle.BorderStyle = BorderStyle.None;
            txtTitle.Font = new Font(DefaultFont.FontFamily, 9.2F);
            txtTitle.ForeColor = Color.FromArgb(26, 46, 53);
            txtTitle.Location = new Point(13, 86);
            txtTitle.Name = "txtDesc";
            txtTitle.Size = new Size(324, 22);
            txtTitle.TabIndex = 5;

            // Row 3: Location
            lblLoc.Anchor = AnchorStyles.Left;
            lblLoc.AutoSize = true;
            lblLoc.BackColor = Color.Transparent;
            lblLoc.Font = new Font(DefaultFont.FontFamily, 9.2F);
            lblLoc.ForeColor = Color.FromArgb(26, 46, 53);
            lblLoc.Text = "Assigned To:";
            lblLoc.TextAlign = ContentAlignment.MiddleLeft;
            lblLoc.Location = new Point(397, 121);
            lblLoc.Name = "lblLoc";
            lblLoc.Size = new Size(40, 22);
            lblLoc.TabIndex = 6;

            txtLocation.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtLocation.BackColor = Color.FromArgb(255, 255, 255);
            txtLocation.BorderStyle = BorderStyle.None;
            txtLocation.Font = new Font(DefaultFont.FontFamily, 9.2F);
            txtLocation.ForeColor = Color.FromArgb(26, 46, 53);
            txtLocation.Location = new Point(13, 121);
            txtLocation.Name = "txtLoc";
            txtLocation.Size = new Size(324, 22);
            txtLocation.TabIndex = 7;

            // Row 4: Details
            lblDesc.Anchor = AnchorStyles.Left;
            lblDesc.AutoSize = true;
            lblDesc.BackColor = Color.Transparent;
            lblDesc.Font = new Font(DefaultFont.FontFamily, 9.2F);
            lblDesc.ForeColor = Color.FromArgb(26, 46, 53);
            lblDesc.Text = "Details:";
            lblDesc.TextAlign = ContentAlignment.MiddleLeft;
            lblDesc.Location = new Point(374, 179);
            lblDesc.Name = "lblDesc";
            lblDesc.Size = new Size(63, 22);
            lblDesc.TabIndex = 8;

            txtDescription.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            txtDescription.BackColor = Color.FromArgb(255, 255, 255);
            txtDescription.BorderStyle = BorderStyle.None;
            txtDescription.Font = new Font(DefaultFont.FontFamily, 9.2F);
            txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
            txtDescription.Location = new Point(13, 153);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDetails";
            txtDescription.Size = new Size(324, 74);
            txtDescription.TabIndex = 9;

            // Row 5: Priority
            lblPriority.Anchor = AnchorStyles.Left;
            lblPriority.AutoSize = true;
            lblPriority.BackColor = Color.Transparent;
            lblPriority.Font = new Font(DefaultFont.FontFamily, 9.2F);
            lblPriority.ForeColor = Color.FromArgb(26, 46, 53);
            lblPriority.Text = "Priority:";
            lblPriority.TextAlign = ContentAlignment.MiddleLeft;
            lblPriority.Location = new Point(388, 236);
            lblPriority.Name = "lblPriority";
            lblPriority.Size = new Size(49, 22);
            lblPriority.TabIndex = 10;

            cmbPriority.Anchor = AnchorStyles.Left;
            cmbPriority.BackColor = Color.FromArgb(168, 203, 216);
            cmbPriority.DrawMode = DrawMode.OwnerDrawFixed;
            cmbPriority.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPriority.FlatStyle = FlatStyle.Flat;
            cmbPriority.Font = new Font(DefaultFont.FontFamily, 9.2F);
            cmbPriority.ForeColor = Color.FromArgb(26, 46, 53);
            cmbPriority.IntegralHeight = false;
            cmbPriority.ItemHeight = 19;
            cmbPriority.Items.AddRange(new object[] { "Low", "Medium", "High" });
            cmbPriority.Location = new Point(217, 236);
            cmbPriority.MaxDropDownItems = 15;
            cmbPriority.Name = "cmbPriority";
            cmbPriority.Size = new Size(120, 25);
            cmbPriority.TabIndex = 11;

            // Row 6: Save/Cancel
            flpButtons.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            flpButtons.BackColor = Color.FromArgb(235, 242, 244);
            flpButtons.Controls.Add(btnCancel);
            flpButtons.Controls.Add(btnSave);
            flpButtons.FlowDirection = FlowDirection.RightToLeft;
            flpButtons.Font = new Font(DefaultFont.FontFamily, 9.2F);
            flpButtons.ForeColor = Color.FromArgb(26, 46, 53);
            flpButtons.Location = new Point(13, 270);
            flpButtons.Name = "flpButtons";
            flpButtons.Size = new Size(324, 35);
            flpButtons.TabIndex = 12;
            
            btnCancel.BackColor = Color.FromArgb(168, 203, 216);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = new Font(DefaultFont.FontFamily, 9.2F);
            btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
            btnCancel.Location = new Point(3, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(70, 27);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = false;

            btnSave.BackColor = Color.FromArgb(168, 203, 216);
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new Font(DefaultFont.FontFamily, 9.2F);
            btnSave.ForeColor = Color.FromArgb(26, 46, 53);
            btnSave.Location = new Point(79, 3);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(100, 27);
            btnSave.TabIndex = 0;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = false;

            // MAIN FORM BINDINGS
            this.AcceptButton = btnSave;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(450, 320);
            this.Controls.Add(tlp);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumFormSize = new Size(466, 359);
            this.MinimumSize = new Size(466, 359);
            this.Name = "FrmHourlyNoteEditor";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Hourly Note Editor";

            tlp.ResumeLayout(false);
            tlp.PerformLayout();
            flpButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
