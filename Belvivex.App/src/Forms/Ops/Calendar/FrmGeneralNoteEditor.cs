/*
 * A modal dialog that creates or edits one GeneralNotes row. The constructor fills the controls
 * from the given note. Save validates the title, then copies the control values and the caller-set
 * Fdate and EventDate into that same note instance. It then inserts or updates the row through a
 * short-lived context from the factory and closes with OK. A new note cannot be saved until the
 * caller sets Fdate, and callers read the saved note back through GetNote.
 */
using System.ComponentModel;
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Logger;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using NoteTypeEnum = Belvivex.Core.Constants.AppEnums.NoteTypeEnum;

namespace Belvivex.App.Forms.Ops.Calendar;

public class FrmGeneralNoteEditor : BaseForm
{
    /// <summary>
    /// For edits the constructor already copies this from the note, so any later assignment by the
    /// caller replaces that value.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Fdate { get; set; } = string.Empty;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DateTime EventDate { get; set; }
    /// <summary>
    /// Either the caller's instance or a fresh one; it is changed in place and handed back by
    /// GetNote.
    /// </summary>
    private GeneralNotes _note;
    /// <summary>
    /// A new context is created for each save and disposed when the save method ends.
    /// </summary>
    private readonly IDbContextFactory<DBContext> _dbContextFactory;
    private IContainer? components = null;
    
    /// <summary>
    /// A null note means a new note with Id 0, which puts the dialog in "New Note" mode.
    /// </summary>
    public FrmGeneralNoteEditor(GeneralNotes note, IDbContextFactory<DBContext> dbContextFactory)
    {
        // Must run first, since BindControls and InitializeEvents use the controls it creates.
        InitializeComponent();
        _dbContextFactory = dbContextFactory;
        _note = note ?? new GeneralNotes();
        InitializeEvents();
        BindControls();
    }
    
    private void InitializeEvents()
    {
        btnCancel.Click += btnCancel_Click;
        btnSave.Click += BtnSave_Click;
        
        this.KeyDown += FrmGeneralNoteEditor_KeyDown;
    }
    
    private void BindControls()
    {
        // _all is left out, so it can never be picked or saved as a note type.
        var noteTypes = AppEnumHelper
                                .GetEnumItems<NoteTypeEnum>()
                                .Where(x => x.Value != NoteTypeEnum._all)
                                    .ToList();
                     
        cboTypes.DataSource = noteTypes;
        cboTypes.DisplayMember = "DisplayName";
        cboTypes.ValueMember = "Name";
        cboTypes.DropDownStyle = ComboBoxStyle.DropDownList;
        // Needs at least one note type besides _all, or this index is out of range.
        cboTypes.SelectedIndex = 0;

        // Any Id of 0 or below takes the "New Note" branch.
        if (_note.Id > 0)
        {
            this.Text = "Edit Note";
            this.Fdate = _note.Fdate;
            this.EventDate = _note.EventDate;
            txtTitle.Text = _note.Title;
            txtDescription.Text = _note.Description;
            
            // The match is by the byte value of the type. If nothing matches, the first type set
            // above stays selected.
            var currentType = cboTypes.Items
                .Cast<EnumItem<NoteTypeEnum>>()
                .FirstOrDefault(CheckType);
            
            if (currentType != null)
                cboTypes.SelectedItem = currentType;
            
            // Stored priority 1..3 maps to index 0..2 of Normal, Medium, High. A null or zero
            // priority shows as Normal.
            cbPriority.SelectedIndex = (_note.Priority.HasValue && _note.Priority.Value > 0) ? _note.Priority.Value - 1 : 0;
        }
        else
        {
            this.Text = "New Note";
            cboTypes.SelectedIndex = 0;
            cbPriority.SelectedIndex = 0;
        }
    }

    private void BtnSave_Click(object? sender, EventArgs e)
    {
        // Runs before anything is written, so an empty title leaves _note untouched.
        if (!ValidateForm())
            return;

        try
        {
            // New notes get Fdate only from the caller. Edits copy it from the note in
            // BindControls. Without it, nothing is written and the dialog stays open.
            if (string.IsNullOrWhiteSpace(Fdate))
            {
                MessageBox.Show("Something went wrong:\nDate validation",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }
            
            // These writes go into the caller's instance before saving, so a failed save still
            // leaves _note changed.
            _note.Title = txtTitle.Text.Trim();
            _note.Description = txtDescription.Text.Trim();

            var selectedType = cboTypes.SelectedItem as EnumItem<NoteTypeEnum>;
            // If no type is selected, NOTE is saved.
            _note.NoteType = (byte)(selectedType?.Value ?? NoteTypeEnum.Normal);
            // Index 0..2 is stored as priority 1..3, the inverse of the mapping in BindControls.
            _note.Priority = (byte?)(cbPriority.SelectedIndex + 1);
            _note.Fdate = this.Fdate;
            _note.EventDate = this.EventDate;
            // The note is always reassigned to the session user, including on edits.
            _note.UserId = Session.Current.UserId;
            
            using var context = _dbContextFactory.CreateDbContext();

            if (_note.Id > 0)
            {
                // The edit path reloads the row by Id and copies only these fields onto it. Fdate
                // and EventDate on the stored row are not touched here.
                var existing = context.GeneralNotes.Find(_note.Id);
                // If the row no longer exists, nothing is updated, yet SaveChanges still runs and
                // the dialog closes with OK.
                if (existing != null)
                {
                    existing.Title = _note.Title;
                    existing.Description = _note.Description;
                    existing.NoteType = _note.NoteType;
                    existing.Priority = _note.Priority;
                    existing.UserId = _note.UserId;
                    context.GeneralNotes.Update(existing);
                }
            }
            else
            {
                // On insert, the database-generated Id is set on _note, so GetNote returns it.
                context.GeneralNotes.Add(_note);
            }
            
            context.SaveChanges();
            // Set before Close so that ShowDialog returns OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            // Logs under a tag such as "FrmGeneralNoteEditor > BtnSave_Click"; the dialog stays
            // open so the user can retry.
            AppLogger.LogError(ex, $"{this.GetType().Name} > {System.Reflection.MethodBase.GetCurrentMethod()?.Name}");
            MessageBox.Show("Something went wrong while saving note", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private bool ValidateForm()
    {
        if (string.IsNullOrWhiteSpace(txtTitle.Text))
        {
            MessageBox.Show("Title is required", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtTitle.Focus();
            return false;
        }

        return true;
    }

    private void btnCancel_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void FrmGeneralNoteEditor_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        
        // Ctrl+Enter goes through the same save path as the button, validation included; plain
        // Enter reaches Save through AcceptButton.
        if (e.KeyCode == Keys.Enter && e.Control) BtnSave_Click(sender, e);
    }

    /// <summary>
    /// Returns the instance the dialog edited, so after an insert it carries the new Id.
    /// </summary>
    public GeneralNotes GetNote()
    {
        return _note;
    }
    
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Lays out a five-row table with labels in a 100-pixel first column and inputs in the second.
    /// The priority items Normal, Medium and High must stay in this order to match the 1..3
    /// mapping.
    /// </summary>
    private void InitializeComponent()
    {
        lblContainer = new TableLayoutPanel();
        lblTitle = new Label();
        txtTitle = new TextBox();
        lblType = new Label();
        cboTypes = new CustomComboBox();
        lblDescription = new Label();
        txtDescription = new TextBox();
        lblCbPriority = new Label();
        cbPriority = new CustomComboBox();
        pnlButtons = new FlowLayoutPanel();
        btnSave = new Button();
        btnCancel = new Button();
        lblContainer.SuspendLayout();
        pnlButtons.SuspendLayout();
        SuspendLayout();
        
        lblContainer.BackColor = Color.FromArgb(235, 242, 244);
        lblContainer.ColumnCount = 2;
        lblContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
        lblContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        lblContainer.Controls.Add(lblTitle, 0, 0);
        lblContainer.Controls.Add(txtTitle, 1, 0);
        lblContainer.Controls.Add(lblType, 0, 1);
        lblContainer.Controls.Add(cboTypes, 1, 1);
        lblContainer.Controls.Add(lblDescription, 0, 2);
        lblContainer.Controls.Add(txtDescription, 1, 2);
        lblContainer.Controls.Add(lblCbPriority, 0, 3);
        lblContainer.Controls.Add(cbPriority, 1, 3);
        lblContainer.Controls.Add(pnlButtons, 1, 4);
        lblContainer.Dock = DockStyle.Fill;
        lblContainer.Font = new Font("IBM Plex Sans", 9.2F);
        lblContainer.ForeColor = Color.FromArgb(26, 46, 53);
        lblContainer.Location = new Point(0, 0);
        lblContainer.Name = "lblContainer";
        lblContainer.Padding = new Padding(10);
        lblContainer.RowCount = 5;
        lblContainer.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
        lblContainer.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
        lblContainer.RowStyles.Add(new RowStyle(SizeType.Absolute, 120F));
        lblContainer.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
        lblContainer.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
        lblContainer.Size = new Size(450, 300);
        lblContainer.TabIndex = 0;
        
        lblTitle.Anchor = AnchorStyles.Left;
        lblTitle.AutoSize = true;
        lblTitle.BackColor = Color.Transparent;
        lblTitle.Font = new Font("IBM Plex Sans", 9.2F);
        lblTitle.ForeColor = Color.FromArgb(26, 46, 53);
        lblTitle.Location = new Point(394, 16);
        lblTitle.Name = "lblTitle";
        lblTitle.Size = new Size(43, 22);
        lblTitle.TabIndex = 0;
        lblTitle.Text = "Title";
        lblTitle.TextAlign = ContentAlignment.MiddleLeft;
        
        txtTitle.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        txtTitle.BackColor = Color.FromArgb(255, 255, 255);
        txtTitle.BorderStyle = BorderStyle.None;
        txtTitle.Font = new Font("IBM Plex Sans", 9.2F);
        txtTitle.ForeColor = Color.FromArgb(26, 46, 53);
        txtTitle.Location = new Point(13, 16);
        txtTitle.Name = "txtTitle";
        txtTitle.Size = new Size(324, 22);
        txtTitle.TabIndex = 1;
        
        lblType.Anchor = AnchorStyles.Left;
        lblType.AutoSize = true;
        lblType.BackColor = Color.Transparent;
        lblType.Font = new Font("IBM Plex Sans", 9.2F);
        lblType.ForeColor = Color.FromArgb(26, 46, 53);
        lblType.Location = new Point(358, 51);
        lblType.Name = "lblType";
        lblType.Size = new Size(79, 22);
        lblType.TabIndex = 2;
        lblType.Text = "Note Type";
        lblType.TextAlign = ContentAlignment.MiddleLeft;
        
        cboTypes.Anchor = AnchorStyles.Left;
        cboTypes.BackColor = Color.FromArgb(168, 203, 216);
        cboTypes.DrawMode = DrawMode.OwnerDrawFixed;
        cboTypes.DropDownStyle = ComboBoxStyle.DropDownList;
        cboTypes.FlatStyle = FlatStyle.Flat;
        cboTypes.Font = new Font("IBM Plex Sans", 9.2F);
        cboTypes.ForeColor = Color.FromArgb(26, 46, 53);
        cboTypes.IntegralHeight = false;
        cboTypes.ItemHeight = 19;
        cboTypes.Location = new Point(187, 50);
        cboTypes.MaxDropDownItems = 15;
        cboTypes.Name = "cboTypes";
        cboTypes.Size = new Size(150, 25);
        cboTypes.TabIndex = 3;
        
        lblDescription.Anchor = AnchorStyles.Left;
        lblDescription.AutoSize = true;
        lblDescription.BackColor = Color.Transparent;
        lblDescription.Font = new Font("IBM Plex Sans", 9.2F);
        lblDescription.ForeColor = Color.FromArgb(26, 46, 53);
        lblDescription.Location = new Point(374, 129);
        lblDescription.Name = "lblDescription";
        lblDescription.Size = new Size(63, 22);
        lblDescription.TabIndex = 4;
        lblDescription.Text = "Details";
        lblDescription.TextAlign = ContentAlignment.MiddleLeft;
        
        txtDescription.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
        txtDescription.BackColor = Color.FromArgb(255, 255, 255);
        txtDescription.BorderStyle = BorderStyle.None;
        txtDescription.Font = new Font("IBM Plex Sans", 9.2F);
        txtDescription.ForeColor = Color.FromArgb(26, 46, 53);
        txtDescription.Location = new Point(13, 83);
        txtDescription.Multiline = true;
        txtDescription.Name = "txtDescription";
        txtDescription.Size = new Size(324, 114);
        txtDescription.TabIndex = 5;
        
        lblCbPriority.Anchor = AnchorStyles.Left;
        lblCbPriority.AutoSize = true;
        lblCbPriority.BackColor = Color.Transparent;
        lblCbPriority.Font = new Font("IBM Plex Sans", 9.2F);
        lblCbPriority.ForeColor = Color.FromArgb(26, 46, 53);
        lblCbPriority.Location = new Point(388, 206);
        lblCbPriority.Name = "lblCbPriority";
        lblCbPriority.Size = new Size(49, 22);
        lblCbPriority.TabIndex = 6;
        lblCbPriority.Text = "Priority";
        lblCbPriority.TextAlign = ContentAlignment.MiddleLeft;
        
        cbPriority.Anchor = AnchorStyles.Left;
        cbPriority.BackColor = Color.FromArgb(168, 203, 216);
        cbPriority.DrawMode = DrawMode.OwnerDrawFixed;
        cbPriority.DropDownStyle = ComboBoxStyle.DropDownList;
        cbPriority.FlatStyle = FlatStyle.Flat;
        cbPriority.Font = new Font("IBM Plex Sans", 9.2F);
        cbPriority.ForeColor = Color.FromArgb(26, 46, 53);
        cbPriority.IntegralHeight = false;
        cbPriority.ItemHeight = 19;
        cbPriority.Items.AddRange(new object[] { "Normal", "Medium", "High" });
        cbPriority.Location = new Point(217, 205);
        cbPriority.MaxDropDownItems = 15;
        cbPriority.Name = "cbPriority";
        cbPriority.Size = new Size(120, 25);
        cbPriority.TabIndex = 7;
        
        pnlButtons.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        pnlButtons.BackColor = Color.FromArgb(235, 242, 244);
        pnlButtons.Controls.Add(btnCancel);
        pnlButtons.Controls.Add(btnSave);
        pnlButtons.FlowDirection = FlowDirection.RightToLeft;
        pnlButtons.Font = new Font("IBM Plex Sans", 9.2F);
        pnlButtons.ForeColor = Color.FromArgb(26, 46, 53);
        pnlButtons.Location = new Point(13, 245);
        pnlButtons.Name = "pnlButtons";
        pnlButtons.Size = new Size(324, 35);
        pnlButtons.TabIndex = 8;
        
        btnSave.BackColor = Color.FromArgb(168, 203, 216);
        btnSave.FlatAppearance.BorderSize = 0;
        btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnSave.FlatStyle = FlatStyle.Flat;
        btnSave.Font = new Font("IBM Plex Sans", 9.2F);
        btnSave.ForeColor = Color.FromArgb(26, 46, 53);
        btnSave.Location = new Point(79, 3);
        btnSave.Name = "btnSave";
        btnSave.Size = new Size(100, 27);
        btnSave.TabIndex = 0;
        btnSave.Text = "Save";
        btnSave.UseVisualStyleBackColor = false;
        
        btnCancel.BackColor = Color.FromArgb(168, 203, 216);
        btnCancel.FlatAppearance.BorderSize = 0;
        btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
        btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
        btnCancel.FlatStyle = FlatStyle.Flat;
        btnCancel.Font = new Font("IBM Plex Sans", 9.2F);
        btnCancel.ForeColor = Color.FromArgb(26, 46, 53);
        btnCancel.Location = new Point(3, 3);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(70, 27);
        btnCancel.TabIndex = 1;
        btnCancel.Text = "Cancel";
        btnCancel.UseVisualStyleBackColor = false;
        
        AcceptButton = btnSave;
        AutoScaleMode = AutoScaleMode.None;
        ClientSize = new Size(450, 300);
        Controls.Add(lblContainer);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new Size(466, 339);
        MinimumSize = new Size(466, 339);
        Name = "FrmGeneralNoteEditor";
        StartPosition = FormStartPosition.CenterParent;
        Text = "New Note";
        lblContainer.ResumeLayout(false);
        lblContainer.PerformLayout();
        pnlButtons.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private TableLayoutPanel lblContainer;
    private Label lblTitle;
    private TextBox txtTitle;
    private Label lblType;
    private CustomComboBox cboTypes;
    private Label lblDescription;
    private TextBox txtDescription;
    private FlowLayoutPanel pnlButtons;
    private Button btnSave;
    private Button btnCancel;
    private CustomComboBox cbPriority;
    private Label lblCbPriority;
    
    /// <summary>
    /// Used by BindControls to find the stored type; the enum is cast to byte so it can be compared
    /// with the byte column.
    /// </summary>
    private bool CheckType(EnumItem<NoteTypeEnum> e)
    {
        return (byte)e.Value == _note.NoteType;
    }
}
