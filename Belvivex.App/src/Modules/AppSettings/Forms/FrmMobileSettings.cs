/*
 * Provides the settings window for the mobile API: it manages the server connection, the desktop
 * project path, registered client machines, mobile user accounts, QR code display and the API log.
 * The constructor checks the licensed mobile user count and throws if there is none, so the form
 * never opens without licences. On load, the three grids get their columns before FillClients
 * binds data to them. Button handlers pass the real work to EventHandlerExtensions.RunSafe
 * together with a label. The selected machine is held in the fields selectedClientId and
 * selectedClientName, which the client grid handlers set and the activate handler reads. The log
 * tab shows the tail of a file under the common application data folder.
 */
using Belvivex.App.Controls;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Modules.Inventry.Controllers;
using Belvivex.App.Properties;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Classes;
using Belvivex.Core.Data;
using Belvivex.Core.Entities;
using Belvivex.Core.EntityServices;
using Microsoft.EntityFrameworkCore;
using System.Drawing;
using System.Linq.Expressions;
using System.Net;
using System.Net.Sockets;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    public partial class FrmMobileSettings : BaseForm
    {
        #region Private Fields

        /// <summary>
        /// Key of the machine chosen in dgvClients; DgvClients_CellClick and
        /// BtnActivateClient_Click set it from the hidden Id cell, and 0 means no machine is
        /// chosen.
        /// </summary>
        private long selectedClientId = 0;
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// Machine name from the same row as selectedClientId; it is empty when the cell is null.
        /// </summary>
        private string selectedClientName = string.Empty;
        private string apiAddress = string.Empty;
        /// <summary>
        /// Built once in the constructor as CommonApplicationData, then SConfig.cATP, then
        /// SConfig.cApiStateFile.
        /// </summary>
        private readonly string _apiStateFile;
        /// <summary>
        /// The mobile API log, under the Logs subfolder of the same base folder; LoadApiLogs reads
        /// it and ClearLogBtn_Click truncates it.
        /// </summary>
        private readonly string _logFile;

        /// <summary>
        /// Container for designer components; Dispose releases it when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TabControl tabMain;
        private TabPage tabServer;
        private TabPage tabProjectSetup;
        private TabPage tabMobileUsers;
        private TabPage tabRecentActivity;
        private Label lblDatabase;
        private Label lblProjectPath;
        private TextBox txtDatabase;
        private TextBox txtApiAddress;
        private TextBox txtProjectPath;
        private Button btnConnect;
        private Button btnTestApi;
        private Button btnSelectProjectExe;
        private Button btnInstallMobileUsers;
        private Button btnUninstallMobileUsers;
        private Button btnStartApi;
        private Button btnStopApi;
        private GroupBox grpServers;
        private DataGridViewTotals dgvServers;
        private Button btnRestartApi;
        private Button btnGenerateQrCode;
        private DataGridViewTotals dgvClients;
        private DataGridViewTotals dgvMobileUsers;
        private Button btnSaveProject;
        private Button btnRefreshServers;
        /// <summary>
        /// The form owns the bitmap shown here; the old image is disposed before it is cleared or
        /// when the form closes.
        /// </summary>
        private PictureBox picQrCode;
        private Label lblLogStatus;
        private RichTextBox txtLog;
        private Button btnRefreshLog;
        private Button btnClearLog;
        private GroupBox grpClients;
        private GroupBox grpMobileUsers;
        private Button btnActivateClient;
        private Button btnClearImage;
        private Button btnDeleteMobileUser;
        private Button btnAddMobileUser;
        private Button btnRefreshMobileUsers;
        private Label lblMobileUser;
        private CustomComboBox cmbMobileUsers;
        private Label lblClients;
        private Label lblMobileUsers;
        private Button btnClose;

        #endregion Private Fields

        #region Constructor & Initialization

        /// <summary>
        /// The factory is only stored here; each database operation can create its own short-lived
        /// context from it.
        /// </summary>
        public FrmMobileSettings(IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _dbContextFactory =dbContextFactory;
            // On Windows, CommonApplicationData is normally the shared ProgramData folder, so the
            // path is the same for every user of the machine.
            _apiStateFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SConfig.cATP, SConfig.cApiStateFile);
            _logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SConfig.cATP, SConfig.cLogs, ApiHostedService.cMobileApilog);
            // A licence count of zero or less shows an error and then throws, so whoever creates
            // this form must handle UnauthorizedAccessException; InitializeComponent has already
            // run at that point.
            if (Session.Current.MaxMobileUsers <= 0)
            {
                DialogHelper.ShowError("التطبيق الموبايل", "لا يوجد رخص للإستخدام المتزامن");
                throw new UnauthorizedAccessException($"{nameof(FrmMobileSettings)}: لا يوجد رخص للإستخدام المتزامن");
            }

            // The QR image is released on close instead of waiting for Dispose.
            this.FormClosed += OnFormClosed;
        }

        /// <summary>
        /// The grids use AutoGenerateColumns = false, so their columns must exist before
        /// FillClients binds data; otherwise no data columns would show.
        /// </summary>
        private void FrmMobileSettings_Load(object? sender, EventArgs e)
        {
            ConfigureServersGrid();
            SetupClients();
            SetupMobileUsers();
            // The returned task is discarded, so Load returns before FillClients has finished.
            _ = EventHandlerExtensions.RunSafe(FillClients, "FormClosed");
        }

        /// <summary>
        /// The image is disposed to free its GDI resources, then set to null so the PictureBox
        /// never paints a disposed bitmap.
        /// </summary>
        private void OnFormClosed(object? sender, FormClosedEventArgs e)
        {
            picQrCode.Image?.Dispose();
            picQrCode.Image = null;
        }

        #endregion Constructor & Initialization

        #region Server Tab - Event Handlers

        private void BtnConnect_Click(object? sender, EventArgs e)
        {
            // Each server button hands its work to RunSafe with the handler's name as the label.
            _ = EventHandlerExtensions.RunSafe(ConnectToApplicationServer, "BtnConnect_Click");
        }

        private void BtnTestApi_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(TestApiConnection, "BtnTestApi_Click");
        }

        #endregion Server Tab - Event Handlers

        #region Project Setup Tab - File Selection

        /// <summary>
        /// Only places the chosen path in txtProjectPath; nothing is saved until
        /// BtnSaveProject_Click runs SaveProjectSettings.
        /// </summary>
        private void BtnSelectProjectExe_Click(object? sender, EventArgs e)
        {
            using OpenFileDialog dialog = new()
            {
                Title = "اختر ملف تصنيف دافع ضريبة سطح المكتب",
                Filter = "ملفات التنفيذ (*.exe)|*.exe",
                CheckFileExists = true,
                Multiselect = false
            };

            // Cancelling the dialog leaves the existing path text unchanged.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                txtProjectPath.Text = dialog.FileName;
            }
        }

        #endregion Project Setup Tab - File Selection

        #region Mobile Users Tab - IP Detection

        /// <summary>
        /// Resolves the local host name and returns the first IPv4 (InterNetwork) address in the
        /// order DNS lists them, so on a machine with several adapters the first listed address
        /// wins. It returns SConfig.cSpecialCharacter when there is no IPv4 address or when
        /// resolution throws.
        /// </summary>
        private string GetLocalhostIPv4()
        {
            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                var ipv4 = host.AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
                return ipv4?.ToString() ?? SConfig.cSpecialCharacter;
            }
            catch
            {
                return SConfig.cSpecialCharacter;
            }
        }

        private void BtnInstallMobileUsers_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(InstallMobileUsersService, "BtnInstallMobileUsers_Click");
        }

        private void BtnUninstallMobileUsers_Click(object? sender, EventArgs e)
        {
            // A Yes answer is required before uninstalling; any other answer returns without doing
            // anything.
            if (CustomMessageBox.Show("هل تريد إلغاء تثبيت خدمة مستخدمي الموبايل ؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

            _ = EventHandlerExtensions.RunSafe(UninstallMobileUsersService, "BtnUninstallMobileUsers_Click");
        }

        private void BtnStartApi_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(StartApiService, "BtnStartApi_Click");
        }

        private void BtnStopApi_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(StopApiService, "BtnStopApi_Click");
        }

        private void BtnRestartApi_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(RestartApiService, "BtnRestartApi_Click");
        }

        private void BtnGenerateQrCode_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(GenerateQrCode, "BtnGenerateQrCode_Click");
        }

        #endregion Mobile Users Tab - IP Detection

        #region Server Tab - Data Management

        /// <summary>
        /// Builds three fixed columns whose DataPropertyName values must match property names on
        /// the bound objects. DatabaseName is the only editable column. In Fill mode the columns
        /// share the grid width, so Width acts only as a starting size.
        /// </summary>
        private void ConfigureServersGrid()
        {
            dgvServers.AutoGenerateColumns = false;
            dgvServers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Clearing first means a repeat call rebuilds the columns instead of adding
            // duplicates.
            dgvServers.Columns.Clear();

            dgvServers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "ServerName",
                DataPropertyName = "ServerName",
                HeaderText = "اسم الخادم",
                Width = 200,
                ReadOnly = true
            });

            dgvServers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "DatabaseName",
                DataPropertyName = "DatabaseName",
                HeaderText = "اسم قاعدة البيانات",
                Width = 350,
                ReadOnly = false
            });

            dgvServers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "ServerInstance",
                DataPropertyName = "ServerInstance",
                HeaderText = "السيرفر",
                Width = 380,
                ReadOnly = true
            });
        }

        private void BtnSaveProject_Click(object? sender, EventArgs e)
        {
            // Saving the project, like refreshing servers below, runs through RunSafe.
            _ = EventHandlerExtensions.RunSafe(SaveProjectSettings, "BtnSaveProject_Click");
        }

        private void BtnRefreshServers_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(FillServers, "BtnRefreshServers_Click");
        }

        /// <summary>
        /// Column 0 is the Delete image column, followed by the read-only data columns and a hidden
        /// Id column. The click handlers read that Id key by the column name "Id", so the names
        /// here and there must stay in step.
        /// </summary>
        private void SetupClients()
        {
            dgvClients.AutoGenerateColumns = false;
            dgvClients.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvClients.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvClients.Columns.Clear();

            // Delete Column
            var deleteColumn = new DataGridViewImageColumn
            {
                Name = "Delete",
                HeaderText = "حذف",
                Width = 65,
                ImageLayout = DataGridViewImageCellLayout.Zoom,
                Image = Resources.Trash24x24,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    NullValue = null,
                    Alignment = DataGridViewContentAlignment.MiddleCenter
                }
            };
            // NullValue = null stops an image cell from showing the default error image when it
            // has no value, so only the trash icon or an empty cell appears.
            dgvClients.Columns.Add(deleteColumn);

            // Data Columns
            dgvClients.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "UserName",
                DataPropertyName = "UserName",
                HeaderText = "رمز المستخدم",
                Width = 120,
                ReadOnly = true
            });

            dgvClients.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "MachineUser",
                DataPropertyName = "MachineUser",
                HeaderText = "اسم المستخدم",
                Width = 150,
                ReadOnly = true
            });

            // Both activation flags are read-only check boxes; they display state and are never
            // edited in the grid.
            dgvClients.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = "IsActivation",
                DataPropertyName = "IsActivation",
                HeaderText = "نشط",
                Width = 80,
                ReadOnly = true
            });

            dgvClients.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = "ForActivation",
                DataPropertyName = "ForActivation",
                HeaderText = "لتفعيل",
                Width = 120,
                ReadOnly = true
            });

            dgvClients.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "MachineName",
                DataPropertyName = "MachineName",
                HeaderText = "اسم الجهاز",
                Width = 250,
                ReadOnly = true
            });

            // Hidden, but still bound, so each row carries its database key for the delete and
            // activate handlers.
            dgvClients.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Id",
                DataPropertyName = "Id",
                Visible = false
            });

            // The handler is added on each call, so this method must run only once per form, as it
            // does from Load; a second call would fire each delete twice.
            dgvClients.CellContentClick += DataGridViewClients_CellContentClick;
        }

        private void SetupMobileUsers()
        {
            // Adds SConfig.cId to the grid's PermanentlyHiddenColumns collection before the
            // columns are rebuilt.
            dgvMobileUsers.PermanentlyHiddenColumns.Add(SConfig.cId);
            dgvMobileUsers.AutoGenerateColumns = false;
            dgvMobileUsers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvMobileUsers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvMobileUsers.Columns.Clear();

            // Delete Column
            var deleteColumn = new DataGridViewImageColumn
            {
                Name = "Delete",
                HeaderText = "حذف",
                Width = 50,
                ImageLayout = DataGridViewImageCellLayout.Zoom,
                Image = Resources.Trash24x24,
                DefaultCellStyle = new DataGridViewCellStyle
                {
                    NullValue = null,
                    Alignment = DataGridViewContentAlignment.MiddleCenter
                }
            };
            // Same Delete image column layout as the client grid, with a narrower width.
            dgvMobileUsers.Columns.Add(deleteColumn);

            // Data Columns
            dgvMobileUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "UserName",
                DataPropertyName = "UserName",
                HeaderText = "رمز المستخدم",
                Width = 120,
                ReadOnly = true
            });

            dgvMobileUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "FullName",
                DataPropertyName = "FullName",
                HeaderText = "الاسم بالكامل",
                Width = 170,
                ReadOnly = true
            });

            dgvMobileUsers.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = "IsActivation",
                DataPropertyName = "IsActivation",
                HeaderText = "نشط",
                Width = 80,
                ReadOnly = true
            });

            dgvMobileUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "UserModule",
                DataPropertyName = "UserModule",
                HeaderText = "المديول",
                Width = 120,
                ReadOnly = true
            });

            dgvMobileUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "UserType",
                DataPropertyName = "UserType",
                HeaderText = "نوع المستخدم",
                Width = 120,
                ReadOnly = true
            });

            dgvMobileUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "MachineName",
                DataPropertyName = "MachineName",
                HeaderText = "اسم الجهاز",
                Width = 200,
                ReadOnly = true
            });

            dgvMobileUsers.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = "Id",
                DataPropertyName = "Id",
                Visible = false
            });

            // As with the client grid, calling this again would add a second handler.
            dgvMobileUsers.CellContentClick += DgvMobileUsers_CellContentClick;
        }

        /// <summary>
        /// Header clicks arrive with RowIndex -1 and are ignored. A null Id falls back to 0, so
        /// selectedClientId ends up 0 and activation is refused.
        /// </summary>
        private void DgvClients_CellClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            var row = dgvClients.Rows[e.RowIndex];
            selectedClientId = Convert.ToInt64(row.Cells["Id"].Value ?? 0);
            selectedClientName = row.Cells["MachineName"].Value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Uses the first selected row, or else the current row. It reads the Id and name again so
        /// the fields match the row being acted on, even when no cell click happened first. A zero
        /// Id is rejected with a warning before ActivateClient runs, and ActivateClient reads the
        /// two fields.
        /// </summary>
        private void BtnActivateClient_Click(object? sender, EventArgs e)
        {
            var row = dgvClients.SelectedRows.Count > 0 ? dgvClients.SelectedRows[0] : dgvClients.CurrentRow;
            if (row is null)
            {
                DialogHelper.ShowWarning("برجاء تحديد جهاز أولاً", "تحذير");
                return;
            }

            // For example, a row with Id 15 sets selectedClientId to 15 and passes the check; a
            // row with an empty Id sets it to 0 and shows the warning.
            selectedClientId = Convert.ToInt64(row.Cells["Id"].Value ?? 0);
            selectedClientName = row.Cells["MachineName"].Value?.ToString() ?? string.Empty;

            if (selectedClientId == 0)
            {
                DialogHelper.ShowWarning("برجاء تحديد جهاز أولاً", "تحذير");
                return;
            }

            _ = EventHandlerExtensions.RunSafe(ActivateClient, "BtnActivateClient_Click");
        }

        /// <summary>
        /// Unlike OnFormClosed, this also clears the status label, so the log tab message is
        /// cleared along with the image.
        /// </summary>
        private void BtnClearImage_Click(object? sender, EventArgs e)
        {
            picQrCode.Image?.Dispose();
            picQrCode.Image = null;
            lblLogStatus.Text = string.Empty;
        }

        /// <summary>
        /// Needs a full selected row, which FullRowSelect provides. The Id is read before the
        /// confirmation prompt, and the lambda captures that value, so changing the selection while
        /// the prompt is open does not change which user is deleted.
        /// </summary>
        private void BtnDeleteMobileUser_Click(object? sender, EventArgs e)
        {
            if (dgvMobileUsers.SelectedRows.Count == 0)
            {
                CustomMessageBox.Show("برجاء اختيار مستخدم من قائمة المستخدمين", "تحذير", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var mobileUserId = Convert.ToInt64(dgvMobileUsers.SelectedRows[0].Cells["Id"].Value ?? 0);

            if (CustomMessageBox.Show("هل تريد حذف المستخدم المحدد ؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

            _ = EventHandlerExtensions.RunSafe(() => DeleteMobileUsers(mobileUserId), "BtnDeleteMobileUser_Click");
        }

        /// <summary>
        /// Reacts only to the Delete column. A row with Id 0 is skipped without a message. A row
        /// with a key but no machine name shows a notice and stops, and deletion needs a Yes in the
        /// prompt.
        /// </summary>
        private void DataGridViewClients_CellContentClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            // Delete button clicked
            if (dgvClients.Columns[e.ColumnIndex].Name != "Delete") return;

            var row = dgvClients.Rows[e.RowIndex];
            var clientId = Convert.ToInt64(row.Cells["Id"].Value ?? 0);
            var machineName = row.Cells["MachineName"].Value?.ToString() ?? string.Empty;

            if (clientId == 0) return;

            if (string.IsNullOrEmpty(machineName))
            {
                CustomMessageBox.Show("برجاء اختيار جهاز من قائمة الاجهزة", "تحذير", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Confirm deletion
            if (CustomMessageBox.Show("هل تريد حذف الجهاز ؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

            // The key is captured in the lambda, so DeleteClient receives the value read from this
            // row.
            _ = EventHandlerExtensions.RunSafe(() => DeleteClient(clientId), "DeleteClient");
        }

        #endregion Server Tab - Data Management

        #region Recent Activity Tab

        private void LoadApiLogs()
        {
            try
            {
                if (File.Exists(_logFile))
                {
                    // ReadLines streams the file, and TakeLast keeps only the final 1000 lines in
                    // memory, so large logs are never loaded whole.
                    var lastLines = File.ReadLines(_logFile).TakeLast(1000);
                    txtLog.Text = string.Join(Environment.NewLine, lastLines);
                    txtLog.SelectionStart = txtLog.Text.Length; // يضع الكرسور في آخر النص
                    txtLog.ScrollToCaret();                   // يتحرك لأسفل
                }
                else
                {
                    txtLog.Text = "ملف الاحداث غير موجود.";
                }
            }
            catch (Exception ex)
            {
                txtLog.Text = "خطا فى تحميل الاحداث: " + ex.Message;
            }
        }

        private void RefreshLogBtn_Click(object? sender, EventArgs e)
        {
            // Each refresh replaces the whole text box content with the current tail of the file.
            LoadApiLogs();
        }

        private void ClearLogBtn_Click(object? sender, EventArgs e)
        {
            // Asks first, then truncates the file to zero length instead of deleting it, so the
            // path still exists for later writes and reads.
            var result = CustomMessageBox.Show("حذف الاحداث ؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                try
                {
                    if (File.Exists(_logFile))
                    {
                        File.WriteAllText(_logFile, string.Empty); // Clear file content
                        txtLog.Clear(); // Clear TextBox content
                        lblLogStatus.Text = "تم الحذف بنجاح";
                    }
                    else
                    {
                        CustomMessageBox.Show("ملف الاحداث غير موجود.", "تحذير", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (IOException)
                {
                    CustomMessageBox.Show("ملف اللوج قيد الاستخدام حاليا", "خطاء", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    CustomMessageBox.Show("حدث خطأ أثناء حذف اللوج: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Same pattern as the client grid: only the Delete column counts, Id 0 is ignored, and a
        /// Yes confirmation is required.
        /// </summary>
        private void DgvMobileUsers_CellContentClick(object? sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            // Delete button clicked
            if (dgvMobileUsers.Columns[e.ColumnIndex].Name != "Delete") return;

            var mobileUserId = Convert.ToInt64(dgvMobileUsers.Rows[e.RowIndex].Cells["Id"].Value ?? 0);

            if (mobileUserId == 0) return;

            // Confirm deletion
            if (CustomMessageBox.Show("هل تريد حذف المستخدم ؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

            _ = EventHandlerExtensions.RunSafe(() => DeleteMobileUsers(mobileUserId), "DeleteMobileUsers");
        }

        private void BtnAddMobileUser_Click(object? sender, EventArgs e)
        {
            _ = EventHandlerExtensions.RunSafe(AddMobileUser, "BtnAddMobileUser_Click");
        }

        private void BtnRefreshMobileUsers_Click(object? sender, EventArgs e)
        {
            // Reloads the mobile users list through RunSafe.
            _ = EventHandlerExtensions.RunSafe(LoadMobileUsers, "BtnRefreshMobileUsers_Click");
        }

        private void BtnClose_Click(object? sender, EventArgs e)
        {
            // Closing raises FormClosed, which releases the QR image.
            this.Close();
        }

        /// <summary>
        /// Disposes the designer components container, then lets the base class dispose the form
        /// and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Data Management
    }
}
