using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Common;

partial class FrmConnectionStringsMgmt
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConnectionStringsMgmt));
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        _headerPanel = new Panel();
        _btnShowHelp = new Button();
        _btnBackupRestore = new Button();
        _btnTestConnectionWin = new Button();
        _btnEditConn = new Button();
        _progressBar = new ProgressBar();
        _btnNewConn = new Button();
        _btnDeleteConn = new Button();
        _lblHeader = new Label();
        _connDataGridView = new DataGridView();
        _btnMoveUp = new Button();
        _btnMoveDown = new Button();
        _spCommDetailsPanel = new Panel();
        _detailsRightPanel = new Panel();
        _btnDiscoverServers = new Button();
        _btnGetDatabaseNames = new Button();
        _txtConnDatabase = new TextBox();
        _txtConnServer = new TextBox();
        _lblConnAuthType = new Label();
        _cmbConnAuthType = new CustomComboBox();
        _lblConnNameTitle = new Label();
        _chkTrustCert = new CheckBox();
        _lblConnPassword = new Label();
        _lblConnUsername = new Label();
        _txtConnPassword = new TextBox();
        _txtConnUsername = new TextBox();
        _rtbGeneratedConnString = new RichTextBox();
        _statusStrip = new Panel();
        _btnClose = new Button();
        _lblStatus = new Label();
        _btnSaveConn = new Button();
        _btnCancel = new Button();
        toolTip1 = new ToolTip(components);
        _headerPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_connDataGridView).BeginInit();
        _spCommDetailsPanel.SuspendLayout();
        _detailsRightPanel.SuspendLayout();
        _statusStrip.SuspendLayout();
        SuspendLayout();
        // 
        // _headerPanel
        // 
        _headerPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        _headerPanel.Controls.Add(_btnShowHelp);
        _headerPanel.Controls.Add(_btnBackupRestore);
        _headerPanel.Controls.Add(_btnTestConnectionWin);
        _headerPanel.Controls.Add(_btnEditConn);
        _headerPanel.Controls.Add(_progressBar);
        _headerPanel.Controls.Add(_btnNewConn);
        _headerPanel.Controls.Add(_btnDeleteConn);
        _headerPanel.Dock = DockStyle.Top;
        _headerPanel.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _headerPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _headerPanel.Location = new System.Drawing.Point(6, 6);
        _headerPanel.Name = Resources.FrmConnectionStringsMgmt.HeaderPanelName;
        _headerPanel.Padding = new System.Windows.Forms.Padding(5);
        _headerPanel.Size = new System.Drawing.Size(698, 42);
        _headerPanel.TabIndex = 21;
        // 
        // _btnShowHelp
        // 
        _btnShowHelp.BackColor = System.Drawing.Color.Transparent;
        _btnShowHelp.BackgroundImage = (System.Drawing.Image)resources.GetObject(Resources.FrmConnectionStringsMgmt.BtnUnlockIcon);
        _btnShowHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        _btnShowHelp.FlatAppearance.BorderSize = 0;
        _btnShowHelp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnShowHelp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnShowHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnShowHelp.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnShowHelp.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnShowHelp.Location = new System.Drawing.Point(216, 8);
        _btnShowHelp.Name = Resources.FrmConnectionStringsMgmt.BtnShowHelp;
        _btnShowHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _btnShowHelp.Size = new System.Drawing.Size(124, 26);
        _btnShowHelp.TabIndex = 26;
        _btnShowHelp.Text = Resources.FrmConnectionStringsMgmt.BtnShowHelpText;
        _btnShowHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        toolTip1.SetToolTip(_btnShowHelp, Resources.FrmConnectionStringsMgmt.ShowHelpTooltip);
        _btnShowHelp.UseVisualStyleBackColor = false;
        _btnShowHelp.Click += BtnShowHelpClick;
        // 
        // _btnBackupRestore
        // 
        _btnBackupRestore.BackColor = System.Drawing.Color.Transparent;
        _btnBackupRestore.BackgroundImage = (System.Drawing.Image)resources.GetObject(Resources.FrmConnectionStringsMgmt.BtnBackupIcon);
        _btnBackupRestore.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        _btnBackupRestore.FlatAppearance.BorderSize = 0;
        _btnBackupRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnBackupRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnBackupRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnBackupRestore.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnBackupRestore.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnBackupRestore.Location = new System.Drawing.Point(348, 8);
        _btnBackupRestore.Name = Resources.FrmConnectionStringsMgmt.BtnDbBackup;
        _btnBackupRestore.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _btnBackupRestore.Size = new System.Drawing.Size(139, 26);
        _btnBackupRestore.TabIndex = 25;
        _btnBackupRestore.Text = Resources.FrmConnectionStringsMgmt.BtnDbBackupText;
        _btnBackupRestore.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        _btnBackupRestore.UseVisualStyleBackColor = false;
        _btnBackupRestore.Click += BtnBackupRestoreClick;
        // 
        // _btnTestConnectionWin
        // 
        _btnTestConnectionWin.BackColor = System.Drawing.Color.Transparent;
        _btnTestConnectionWin.BackgroundImage = (System.Drawing.Image)resources.GetObject(Resources.FrmConnectionStringsMgmt.BtnTestIcon);
        _btnTestConnectionWin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        _btnTestConnectionWin.FlatAppearance.BorderSize = 0;
        _btnTestConnectionWin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnTestConnectionWin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnTestConnectionWin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnTestConnectionWin.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnTestConnectionWin.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnTestConnectionWin.Location = new System.Drawing.Point(495, 8);
        _btnTestConnectionWin.Name = Resources.FrmConnectionStringsMgmt.BtnTestConnection;
        _btnTestConnectionWin.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _btnTestConnectionWin.Size = new System.Drawing.Size(100, 26);
        _btnTestConnectionWin.TabIndex = 13;
        _btnTestConnectionWin.Text = Resources.FrmConnectionStringsMgmt.BtnTestConnectionText;
        _btnTestConnectionWin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        _btnTestConnectionWin.UseVisualStyleBackColor = false;
        _btnTestConnectionWin.Click += BtnTestConnectionWinClick;
        // 
        // _btnEditConn
        // 
        _btnEditConn.BackColor = System.Drawing.Color.Transparent;
        _btnEditConn.BackgroundImage = (System.Drawing.Image)resources.GetObject(Resources.FrmConnectionStringsMgmt.BtnEditIcon);
        _btnEditConn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        _btnEditConn.FlatAppearance.BorderSize = 0;
        _btnEditConn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnEditConn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnEditConn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnEditConn.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnEditConn.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnEditConn.Location = new System.Drawing.Point(635, 8);
        _btnEditConn.Name = Resources.FrmConnectionStringsMgmt.BtnEdit;
        _btnEditConn.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _btnEditConn.Size = new System.Drawing.Size(24, 26);
        _btnEditConn.TabIndex = 23;
        _btnEditConn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        toolTip1.SetToolTip(_btnEditConn, Resources.FrmConnectionStringsMgmt.EditConnTooltip);
        _btnEditConn.UseVisualStyleBackColor = false;
        _btnEditConn.Click += BtnEditConnClick;
        // 
        // _progressBar
        // 
        _progressBar.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        _progressBar.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _progressBar.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _progressBar.Location = new System.Drawing.Point(12, 9);
        _progressBar.Name = Resources.FrmConnectionStringsMgmt.ProgressBarName;
        _progressBar.Size = new System.Drawing.Size(199, 23);
        _progressBar.TabIndex = 24;
        _progressBar.Visible = false;
        // 
        // _btnNewConn
        // 
        _btnNewConn.BackColor = System.Drawing.Color.Transparent;
        _btnNewConn.BackgroundImage = (System.Drawing.Image)resources.GetObject(Resources.FrmConnectionStringsMgmt.BtnNewIcon);
        _btnNewConn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        _btnNewConn.FlatAppearance.BorderSize = 0;
        _btnNewConn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnNewConn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnNewConn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnNewConn.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnNewConn.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnNewConn.Location = new System.Drawing.Point(667, 8);
        _btnNewConn.Name = Resources.FrmConnectionStringsMgmt.BtnAddNew;
        _btnNewConn.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _btnNewConn.Size = new System.Drawing.Size(24, 26);
        _btnNewConn.TabIndex = 17;
        _btnNewConn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        toolTip1.SetToolTip(_btnNewConn, Resources.FrmConnectionStringsMgmt.NewConnTooltip);
        _btnNewConn.UseVisualStyleBackColor = false;
        _btnNewConn.Click += BtnAddNewConnectionClick;
        // 
        // _btnDeleteConn
        // 
        _btnDeleteConn.BackColor = System.Drawing.Color.Transparent;
        _btnDeleteConn.BackgroundImage = (System.Drawing.Image)resources.GetObject(Resources.FrmConnectionStringsMgmt.BtnDeleteIcon);
        _btnDeleteConn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        _btnDeleteConn.FlatAppearance.BorderSize = 0;
        _btnDeleteConn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnDeleteConn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnDeleteConn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnDeleteConn.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnDeleteConn.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnDeleteConn.Location = new System.Drawing.Point(603, 8);
        _btnDeleteConn.Name = Resources.FrmConnectionStringsMgmt.BtnDelCurrent;
        _btnDeleteConn.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _btnDeleteConn.Size = new System.Drawing.Size(24, 26);
        _btnDeleteConn.TabIndex = 18;
        _btnDeleteConn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        toolTip1.SetToolTip(_btnDeleteConn, Resources.FrmConnectionStringsMgmt.DeleteConnTooltip);
        _btnDeleteConn.UseVisualStyleBackColor = false;
        _btnDeleteConn.Click += BtnDeleteConnectionClick;
        // 
        // _lblHeader
        // 
        _lblHeader.AutoSize = true;
        _lblHeader.BackColor = System.Drawing.Color.Transparent;
        _lblHeader.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _lblHeader.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _lblHeader.Location = new System.Drawing.Point(174, 11);
        _lblHeader.Name = Resources.FrmConnectionStringsMgmt.LblHeader;
        _lblHeader.Size = new System.Drawing.Size(127, 22);
        _lblHeader.TabIndex = 0;
        _lblHeader.Text = Resources.FrmConnectionStringsMgmt.CommListSamplesTitle;
        // 
        // _connDataGridView
        // 
        _connDataGridView.AllowUserToAddRows = false;
        _connDataGridView.AllowUserToDeleteRows = false;
        _connDataGridView.AllowUserToResizeRows = false;
        _connDataGridView.BackgroundColor = System.Drawing.Color.FromArgb(168, 203, 216);
        _connDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle1.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 8.28F, System.Drawing.FontStyle.Bold);
        dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        _connDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        _connDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(232, 240, 242);
        dataGridViewCellStyle2.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(115, 206, 225);
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        _connDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
        _connDataGridView.EnableHeadersVisualStyles = false;
        _connDataGridView.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _connDataGridView.Location = new System.Drawing.Point(8, 35);
        _connDataGridView.Name = Resources.FrmConnectionStringsMgmt.GridViewConn;
        _connDataGridView.ReadOnly = true;
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(143, 184, 200);
        dataGridViewCellStyle3.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.5F);
        dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        _connDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        _connDataGridView.RowHeadersWidth = 15;
        _connDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        _connDataGridView.Size = new System.Drawing.Size(304, 275);
        _connDataGridView.TabIndex = 1;
        // 
        // _btnMoveUp
        // 
        _btnMoveUp.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        _btnMoveUp.FlatAppearance.BorderSize = 0;
        _btnMoveUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnMoveUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnMoveUp.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnMoveUp.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnMoveUp.Location = new System.Drawing.Point(8, 320);
        _btnMoveUp.Name = Resources.FrmConnectionStringsMgmt.BtnMoveUp;
        _btnMoveUp.Size = new System.Drawing.Size(117, 26);
        _btnMoveUp.TabIndex = 2;
        _btnMoveUp.Text = Resources.FrmConnectionStringsMgmt.BtnMoveUpText;
        _btnMoveUp.UseVisualStyleBackColor = false;
        _btnMoveUp.Click += BtnMoveUpClick;
        // 
        // _btnMoveDown
        // 
        _btnMoveDown.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        _btnMoveDown.FlatAppearance.BorderSize = 0;
        _btnMoveDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnMoveDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnMoveDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnMoveDown.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnMoveDown.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnMoveDown.Location = new System.Drawing.Point(136, 320);
        _btnMoveDown.Name = Resources.FrmConnectionStringsMgmt.BtnMoveDown;
        _btnMoveDown.Size = new System.Drawing.Size(117, 26);
        _btnMoveDown.TabIndex = 3;
        _btnMoveDown.Text = Resources.FrmConnectionStringsMgmt.BtnMoveDownText;
        _btnMoveDown.UseVisualStyleBackColor = false;
        _btnMoveDown.Click += BtnMoveDownClick;
        // 
        // _spCommDetailsPanel
        // 
        _spCommDetailsPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        _spCommDetailsPanel.Controls.Add(_lblHeader);
        _spCommDetailsPanel.Controls.Add(_connDataGridView);
        _spCommDetailsPanel.Controls.Add(_btnMoveUp);
        _spCommDetailsPanel.Controls.Add(_btnMoveDown);
        _spCommDetailsPanel.Dock = DockStyle.Left;
        _spCommDetailsPanel.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _spCommDetailsPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _spCommDetailsPanel.Location = new System.Drawing.Point(6, 48);
        _spCommDetailsPanel.Name = Resources.FrmConnectionStringsMgmt.ConnListPanel;
        _spCommDetailsPanel.Padding = new System.Windows.Forms.Padding(5);
        _spCommDetailsPanel.Size = new System.Drawing.Size(320, 362);
        _spCommDetailsPanel.TabIndex = 24;
        // 
        // _detailsRightPanel
        // 
        _detailsRightPanel.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        _detailsRightPanel.Controls.Add(_btnDiscoverServers);
        _detailsRightPanel.Controls.Add(_btnGetDatabaseNames);
        _detailsRightPanel.Controls.Add(_txtConnDatabase);
        _detailsRightPanel.Controls.Add(_txtConnServer);
        _detailsRightPanel.Controls.Add(_lblConnAuthType);
        _detailsRightPanel.Controls.Add(_cmbConnAuthType);
        _detailsRightPanel.Controls.Add(_lblConnNameTitle);
        _detailsRightPanel.Controls.Add(_chkTrustCert);
        _detailsRightPanel.Controls.Add(_lblConnPassword);
        _detailsRightPanel.Controls.Add(_lblConnUsername);
        _detailsRightPanel.Controls.Add(_txtConnPassword);
        _detailsRightPanel.Controls.Add(_txtConnUsername);
        _detailsRightPanel.Controls.Add(_rtbGeneratedConnString);
        _detailsRightPanel.Dock = DockStyle.Fill;
        _detailsRightPanel.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _detailsRightPanel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _detailsRightPanel.Location = new System.Drawing.Point(326, 48);
        _detailsRightPanel.Name = Resources.FrmConnectionStringsMgmt.DetailsPanelTitle;
        _detailsRightPanel.Size = new System.Drawing.Size(378, 362);
        _detailsRightPanel.TabIndex = 25;
        // 
        // _btnDiscoverServers
        // 
        _btnDiscoverServers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        _btnDiscoverServers.BackColor = System.Drawing.Color.Transparent;
        _btnDiscoverServers.BackgroundImage = (System.Drawing.Image)resources.GetObject(Resources.FrmConnectionStringsMgmt.BtnServerSearchIcon);
        _btnDiscoverServers.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        _btnDiscoverServers.FlatAppearance.BorderSize = 0;
        _btnDiscoverServers.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnDiscoverServers.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnDiscoverServers.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnDiscoverServers.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnDiscoverServers.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnDiscoverServers.Location = new System.Drawing.Point(235, 26);
        _btnDiscoverServers.Name = Resources.FrmConnectionStringsMgmt.BtnDiscoverServers;
        _btnDiscoverServers.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _btnDiscoverServers.Size = new System.Drawing.Size(137, 26);
        _btnDiscoverServers.TabIndex = 22;
        _btnDiscoverServers.Text = Resources.FrmConnectionStringsMgmt.BtnDiscoverServersText;
        _btnDiscoverServers.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        _btnDiscoverServers.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
        _btnDiscoverServers.UseVisualStyleBackColor = false;
        _btnDiscoverServers.Click += BtnDiscoverServersClick;
        // 
        // _btnGetDatabaseNames
        // 
        _btnGetDatabaseNames.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        _btnGetDatabaseNames.BackColor = System.Drawing.Color.Transparent;
        _btnGetDatabaseNames.BackgroundImage = (System.Drawing.Image)resources.GetObject(Resources.FrmConnectionStringsMgmt.BtnSearchIcon);
        _btnGetDatabaseNames.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        _btnGetDatabaseNames.FlatAppearance.BorderSize = 0;
        _btnGetDatabaseNames.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnGetDatabaseNames.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnGetDatabaseNames.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnGetDatabaseNames.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnGetDatabaseNames.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnGetDatabaseNames.Location = new System.Drawing.Point(235, 153);
        _btnGetDatabaseNames.Name = Resources.FrmConnectionStringsMgmt.BtnGetDatabaseNames;
        _btnGetDatabaseNames.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _btnGetDatabaseNames.Size = new System.Drawing.Size(137, 26);
        _btnGetDatabaseNames.TabIndex = 21;
        _btnGetDatabaseNames.Text = Resources.FrmConnectionStringsMgmt.BtnSearchDbsText;
        _btnGetDatabaseNames.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        _btnGetDatabaseNames.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
        _btnGetDatabaseNames.UseVisualStyleBackColor = false;
        // 
        // _txtConnDatabase
        // 
        _txtConnDatabase.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        _txtConnDatabase.BorderStyle = System.Windows.Forms.BorderStyle.None;
        _txtConnDatabase.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _txtConnDatabase.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _txtConnDatabase.Location = new System.Drawing.Point(24, 155);
        _txtConnDatabase.Name = Resources.FrmConnectionStringsMgmt.TxtInitialCatalog;
        _txtConnDatabase.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _txtConnDatabase.Size = new System.Drawing.Size(207, 22);
        _txtConnDatabase.TabIndex = 20;
        // 
        // _txtConnServer
        // 
        _txtConnServer.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        _txtConnServer.BorderStyle = System.Windows.Forms.BorderStyle.None;
        _txtConnServer.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _txtConnServer.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _txtConnServer.Location = new System.Drawing.Point(24, 30);
        _txtConnServer.Name = Resources.FrmConnectionStringsMgmt.TxtDataSource;
        _txtConnServer.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _txtConnServer.Size = new System.Drawing.Size(207, 22);
        _txtConnServer.TabIndex = 1;
        // 
        // _lblConnAuthType
        // 
        _lblConnAuthType.AutoSize = true;
        _lblConnAuthType.BackColor = System.Drawing.Color.Transparent;
        _lblConnAuthType.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _lblConnAuthType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _lblConnAuthType.Location = new System.Drawing.Point(235, 61);
        _lblConnAuthType.Name = Resources.FrmConnectionStringsMgmt.LblSqlAuth;
        _lblConnAuthType.Size = new System.Drawing.Size(101, 22);
        _lblConnAuthType.TabIndex = 9;
        _lblConnAuthType.Text = Resources.FrmConnectionStringsMgmt.LblAuthMethodText;
        // 
        // _cmbConnAuthType
        // 
        _cmbConnAuthType.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        _cmbConnAuthType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        _cmbConnAuthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        _cmbConnAuthType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _cmbConnAuthType.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _cmbConnAuthType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _cmbConnAuthType.IntegralHeight = false;
        _cmbConnAuthType.ItemHeight = 19;
        _cmbConnAuthType.Items.AddRange(new object[] { Resources.FrmConnectionStringsMgmt.AuthWindows, Resources.FrmConnectionStringsMgmt.AuthSql });
        _cmbConnAuthType.Location = new System.Drawing.Point(24, 60);
        _cmbConnAuthType.MaxDropDownItems = 15;
        _cmbConnAuthType.Name = Resources.FrmConnectionStringsMgmt.CmbAuthType;
        _cmbConnAuthType.Size = new System.Drawing.Size(207, 25);
        _cmbConnAuthType.TabIndex = 8;
        // 
        // _lblConnNameTitle
        // 
        _lblConnNameTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        _lblConnNameTitle.BackColor = System.Drawing.Color.Transparent;
        _lblConnNameTitle.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _lblConnNameTitle.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _lblConnNameTitle.Location = new System.Drawing.Point(15, 237);
        _lblConnNameTitle.Name = Resources.FrmConnectionStringsMgmt.LblConnNameTitle;
        _lblConnNameTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        _lblConnNameTitle.Size = new System.Drawing.Size(345, 24);
        _lblConnNameTitle.TabIndex = 19;
        _lblConnNameTitle.Text = Resources.FrmConnectionStringsMgmt.ConnNameTitleText;
        // 
        // _chkTrustCert
        // 
        _chkTrustCert.AutoSize = true;
        _chkTrustCert.BackColor = System.Drawing.Color.Transparent;
        _chkTrustCert.Checked = true;
        _chkTrustCert.CheckState = System.Windows.Forms.CheckState.Checked;
        _chkTrustCert.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _chkTrustCert.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _chkTrustCert.Location = new System.Drawing.Point(15, 187);
        _chkTrustCert.Name = Resources.FrmConnectionStringsMgmt.ChkUseTrusted;
        _chkTrustCert.Size = new System.Drawing.Size(307, 26);
        _chkTrustCert.TabIndex = 11;
        _chkTrustCert.Text = Resources.FrmConnectionStringsMgmt.ChkTrustedCertText;
        _chkTrustCert.UseVisualStyleBackColor = false;
        // 
        // _lblConnPassword
        // 
        _lblConnPassword.AutoSize = true;
        _lblConnPassword.BackColor = System.Drawing.Color.Transparent;
        _lblConnPassword.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _lblConnPassword.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _lblConnPassword.Location = new System.Drawing.Point(235, 123);
        _lblConnPassword.Name = Resources.FrmConnectionStringsMgmt.LblDataBaseName;
        _lblConnPassword.Size = new System.Drawing.Size(54, 22);
        _lblConnPassword.TabIndex = 4;
        _lblConnPassword.Text = Resources.FrmConnectionStringsMgmt.DatabaseText;
        // 
        // _lblConnUsername
        // 
        _lblConnUsername.AutoSize = true;
        _lblConnUsername.BackColor = System.Drawing.Color.Transparent;
        _lblConnUsername.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _lblConnUsername.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _lblConnUsername.Location = new System.Drawing.Point(235, 92);
        _lblConnUsername.Name = Resources.FrmConnectionStringsMgmt.LblConnUser;
        _lblConnUsername.Size = new System.Drawing.Size(63, 22);
        _lblConnUsername.TabIndex = 2;
        _lblConnUsername.Text = Resources.FrmConnectionStringsMgmt.LblDataSourceText;
        // 
        // _txtConnPassword
        // 
        _txtConnPassword.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        _txtConnPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
        _txtConnPassword.Enabled = false;
        _txtConnPassword.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _txtConnPassword.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _txtConnPassword.Location = new System.Drawing.Point(24, 125);
        _txtConnPassword.Name = Resources.FrmConnectionStringsMgmt.TxtPassword;
        _txtConnPassword.PasswordChar = '*';
        _txtConnPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _txtConnPassword.Size = new System.Drawing.Size(207, 22);
        _txtConnPassword.TabIndex = 5;
        // 
        // _txtConnUsername
        // 
        _txtConnUsername.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        _txtConnUsername.BorderStyle = System.Windows.Forms.BorderStyle.None;
        _txtConnUsername.Enabled = false;
        _txtConnUsername.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _txtConnUsername.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _txtConnUsername.Location = new System.Drawing.Point(24, 95);
        _txtConnUsername.Name = Resources.FrmConnectionStringsMgmt.TxtUsername;
        _txtConnUsername.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _txtConnUsername.Size = new System.Drawing.Size(207, 22);
        _txtConnUsername.TabIndex = 3;
        // 
        // _rtbGeneratedConnString
        // 
        _rtbGeneratedConnString.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        _rtbGeneratedConnString.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _rtbGeneratedConnString.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _rtbGeneratedConnString.Location = new System.Drawing.Point(15, 264);
        _rtbGeneratedConnString.Name = Resources.FrmConnectionStringsMgmt.RtbConnectionString;
        _rtbGeneratedConnString.ReadOnly = true;
        _rtbGeneratedConnString.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _rtbGeneratedConnString.Size = new System.Drawing.Size(345, 90);
        _rtbGeneratedConnString.TabIndex = 12;
        _rtbGeneratedConnString.Text = Resources.FrmConnectionStringsMgmt.EmptyString;
        // 
        // _statusStrip
        // 
        _statusStrip.BackColor = System.Drawing.Color.FromArgb(235, 242, 244);
        _statusStrip.Controls.Add(_btnClose);
        _statusStrip.Controls.Add(_lblStatus);
        _statusStrip.Controls.Add(_btnSaveConn);
        _statusStrip.Controls.Add(_btnCancel);
        _statusStrip.Dock = DockStyle.Bottom;
        _statusStrip.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _statusStrip.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _statusStrip.Location = new System.Drawing.Point(6, 410);
        _statusStrip.Name = Resources.FrmConnectionStringsMgmt.SaveButtonsPanel;
        _statusStrip.Padding = new System.Windows.Forms.Padding(5);
        _statusStrip.Size = new System.Drawing.Size(698, 45);
        _statusStrip.TabIndex = 22;
        // 
        // _btnClose
        // 
        _btnClose.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        _btnClose.FlatAppearance.BorderSize = 0;
        _btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnClose.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnClose.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnClose.Location = new System.Drawing.Point(15, 8);
        _btnClose.Name = Resources.FrmConnectionStringsMgmt.BtnClose;
        _btnClose.Size = new System.Drawing.Size(91, 26);
        _btnClose.TabIndex = 27;
        _btnClose.Text = Resources.FrmConnectionStringsMgmt.BtnCloseText;
        _btnClose.UseVisualStyleBackColor = false;
        _btnClose.Click += BtnCloseClick;
        // 
        // _lblStatus
        // 
        _lblStatus.BackColor = System.Drawing.Color.Transparent;
        _lblStatus.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _lblStatus.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _lblStatus.Location = new System.Drawing.Point(328, 7);
        _lblStatus.Name = Resources.FrmConnectionStringsMgmt.LblStatus;
        _lblStatus.Size = new System.Drawing.Size(356, 30);
        _lblStatus.TabIndex = 26;
        _lblStatus.Text = Resources.FrmConnectionStringsMgmt.StatusReadyText;
        // 
        // _btnSaveConn
        // 
        _btnSaveConn.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        _btnSaveConn.FlatAppearance.BorderSize = 0;
        _btnSaveConn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnSaveConn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnSaveConn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnSaveConn.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnSaveConn.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnSaveConn.Location = new System.Drawing.Point(213, 8);
        _btnSaveConn.Name = Resources.FrmConnectionStringsMgmt.BtnSave;
        _btnSaveConn.Size = new System.Drawing.Size(91, 26);
        _btnSaveConn.TabIndex = 24;
        _btnSaveConn.Text = Resources.FrmConnectionStringsMgmt.BtnSaveText;
        _btnSaveConn.UseVisualStyleBackColor = false;
        _btnSaveConn.Click += BtnSaveConnectionButtonClick;
        // 
        // _btnCancel
        // 
        _btnCancel.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
        _btnCancel.FlatAppearance.BorderSize = 0;
        _btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 118, 146);
        _btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(12, 138, 166);
        _btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        _btnCancel.Font = new System.Drawing.Font(Resources.FrmConnectionStringsMgmt.FontName, 9.2F);
        _btnCancel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
        _btnCancel.Location = new System.Drawing.Point(114, 8);
        _btnCancel.Name = Resources.FrmConnectionStringsMgmt.BtnCancel;
        _btnCancel.Size = new System.Drawing.Size(91, 26);
        _btnCancel.TabIndex = 25;
        _btnCancel.Text = Resources.FrmConnectionStringsMgmt.BtnCancelText;
        _btnCancel.UseVisualStyleBackColor = false;
        _btnCancel.Click += BtnCancelClick;
        // 
        // FrmConnectionStringsMgmt
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        ClientSize = new System.Drawing.Size(710, 461);
        Controls.Add(_detailsRightPanel);
        Controls.Add(_spCommDetailsPanel);
        Controls.Add(_statusStrip);
        Controls.Add(_headerPanel);
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumFormSize = new System.Drawing.Size(726, 500);
        MinimumSize = new System.Drawing.Size(726, 500);
        Name = Resources.FrmConnectionStringsMgmt.FormName;
        Padding = new System.Windows.Forms.Padding(6);
        Text = Resources.FrmConnectionStringsMgmt.DesignerTitle;
        _headerPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_connDataGridView).EndInit();
        _spCommDetailsPanel.ResumeLayout(false);
        _spCommDetailsPanel.PerformLayout();
        _detailsRightPanel.ResumeLayout(false);
        _detailsRightPanel.PerformLayout();
        _statusStrip.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private Panel _headerPanel;
    private Panel _spCommDetailsPanel;
    private Panel _detailsRightPanel;
    private Panel _statusStrip;
    private Button _btnNewConn;
    private Button _btnDeleteConn;
    private Button _btnEditConn;
    private Label _lblHeader;
    private DataGridView _connDataGridView;
    private Button _btnMoveUp;
    private Button _btnMoveDown;
    private TextBox _txtConnServer;
    private Label _lblConnUsername;
    private TextBox _txtConnUsername;
    private Label _lblConnPassword;
    private TextBox _txtConnPassword;
    private Label _lblConnAuthType;
    private CustomComboBox _cmbConnAuthType;
    private CheckBox _chkTrustCert;
    private RichTextBox _rtbGeneratedConnString;
    private Label _lblConnNameTitle;
    private Button _btnTestConnectionWin;
    private Button _btnSaveConn;
    private Button _btnCancel;
    private ProgressBar _progressBar;
    private Button _btnBackupRestore;
    private ToolTip toolTip1;
    private Label _lblStatus;
    private Button _btnClose;
    private TextBox _txtConnDatabase;
    private Button _btnGetDatabaseNames;
    private Button _btnShowHelp;
    private Button _btnDiscoverServers;
}
