/*
 * Provides an admin window with three working actions: resetting every document numbering,
 * rebuilding all stock quantities, and listing the numbering reservations that are currently
 * active. The constructor builds the designer layout and stores the context factory. It then
 * passes InitializeFormAsync to RunWithHiddenLoading, which sets the window properties and wires
 * each button's handlers and hover colours. Each action runs through
 * EventHandlerExtensions.RunSafe with its own error key. The reset and the diagnostic each take a
 * fresh context from the factory, while the stock rebuild resolves IStockDocService from
 * Program.ServiceProvider.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.App.Forms.Common;
using Belvivex.App.Utilities.Helpers;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Belvivex.App.Utilities.Ops;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    /// <summary>
    /// Admin window whose actions each open their own database context from the factory instead of
    /// holding one for the form's lifetime.
    /// </summary>
    public class FrmAdminTools : BaseForm
    {
        /// <summary>
        /// Supplies a new context for each action. The reset and diagnostic handlers dispose theirs
        /// with a using declaration, so no context outlives a click.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _dbContextFactory;
        /// <summary>
        /// This is the designer container. Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button btnResetNumbering;
        private Button btnRecalculateStock;
        private Button btnFiscalConsecutive;
        private Button btnClosePnl;
        private TableLayoutPanel tlpMain;
        private Panel pnlHeader;
        private Label lblTitle;
        private Label lblSubtitle;
        private Button btnLoadEconomicActivityCodes;

        public FrmAdminTools(IDbContextFactory<DBContext> dbContextFactory)
        {
            // The controls must exist before ConfigureButtons, reached through
            // InitializeFormAsync, attaches handlers to them.
            InitializeComponent();
            _dbContextFactory = dbContextFactory;
            // InitializeFormAsync contains no await, so it runs to completion synchronously inside
            // this call and returns an already finished task. Any exception it throws is stored in
            // that task rather than raised here.
            this.RunWithHiddenLoading(() => InitializeFormAsync());
        }

        private async Task InitializeFormAsync()
        {
            try
            {
                // These lines repeat values the designer already set. Because they run after
                // InitializeComponent, they are the ones that take effect.
                this.Text = "Utilidades de Administración";
                this.StartPosition = FormStartPosition.CenterParent;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                ConfigureButtons();
            }
            catch (Exception ex)
            {
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Each MouseLeave colour is the button's resting colour, and it replaces the designer back
        /// colour after the first hover.
        /// </summary>
        private void ConfigureButtons()
        {
            // 1. Resetear Numeraciones
            PreserveControlStyle.PreserveStyle(btnResetNumbering, true);
            // The 35 px height overrides the designer's 26 px and still fits inside the 45 px
            // table row.
            btnResetNumbering.Height = 35;
            btnResetNumbering.Click += BtnResetNumbering_Click;

            btnResetNumbering.MouseEnter += (s, e) => { btnResetNumbering.BackColor = Color.Orange; };
            btnResetNumbering.MouseLeave += (s, e) => { btnResetNumbering.BackColor = Color.DarkOrange; };

            // 2. Reconstruir Inventario
            PreserveControlStyle.PreserveStyle(btnRecalculateStock, true);
            btnRecalculateStock.Height = 35;
            btnRecalculateStock.Click += BtnRecalculateStock_Click;
            btnRecalculateStock.MouseEnter += (s, e) => { btnRecalculateStock.BackColor = Color.CornflowerBlue; };
            btnRecalculateStock.MouseLeave += (s, e) => { btnRecalculateStock.BackColor = Color.SteelBlue; };

            // 3. Consecutivos Fiscales
            btnFiscalConsecutive.MouseEnter += (s, e) => { btnFiscalConsecutive.BackColor = Color.DarkGray; };
            // This button gets only hover colours, with no Click handler, style call or height
            // change. The designer creates it disabled and hidden.
            btnFiscalConsecutive.MouseLeave += (s, e) => { btnFiscalConsecutive.BackColor = Color.Gray; };

            // 4. Ver Claves Act. Económica
            PreserveControlStyle.PreserveStyle(btnLoadEconomicActivityCodes, true);
            btnLoadEconomicActivityCodes.Height = 35;
            btnLoadEconomicActivityCodes.Click += BtnLoadEconomicActivityCodes_Click;
            btnLoadEconomicActivityCodes.MouseEnter += (s, e) => { btnLoadEconomicActivityCodes.BackColor = Color.LightSeaGreen; };
            btnLoadEconomicActivityCodes.MouseLeave += (s, e) => { btnLoadEconomicActivityCodes.BackColor = Color.MediumSeaGreen; };

            // Cerrar
            btnClosePnl.Click += (s, e) => Close();
            // The close button shows the success colour on hover and the danger colour at rest.
            btnClosePnl.MouseEnter += (s, e) => { btnClosePnl.BackColor = Session.CurrentTheme.SuccessBackColor; };
            btnClosePnl.MouseLeave += (s, e) => { btnClosePnl.BackColor = Session.CurrentTheme.DangerBackColor; };
        }

        /// <summary>
        /// The reset needs two confirmations. The button is then disabled and relabelled while the
        /// reset runs, and the finally block restores it whatever happens.
        /// </summary>
        private void BtnResetNumbering_Click(object sender, EventArgs e)
        {
            if (!DialogHelper.ShowQuestion("Advertencia. Se recomienda mucho respaldar la base de datos antes de realizar esta operación.\nEsta operación reinicia los consecutivos del sistema a 0 y puede afectar la secuencia de documentos.\n¿esta seguro de que desea continuar?", "Confirmar_Esta_Operación")) return;
            // Any answer other than an explicit Yes, including closing the box, aborts the reset.
            // This is the second of two confirmations.
            if (CustomMessageBox.Show("¿Está SEGURO de esto? Verifique que no hay ningún otro usuario activo en el sistema. Podrían generarse errores en las transacciones concurrentes.", "Confirmación_Final_Seguridad", MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes) return;

            try
            {
                // The button stays disabled and relabelled for the rest of this handler, and the
                // finally block below reverses both.
                btnResetNumbering.Enabled = false;
                btnResetNumbering.Text = "Procesando...";

                // The using declaration is scoped to the try block, so db is disposed when that
                // block exits, before the catch or finally blocks run.
                using var db = _dbContextFactory.CreateDbContext();
                EventHandlerExtensions.RunSafe(() => SerialNumberGenerator.ResetAllNumberingsAsync(db), "Error_Reset");
                
                // Clear reservations so we don't track ghosts
                Belvivex.App.Utilities.Ops.SerialNumberGenerator.ClearAllReservations();

                CustomMessageBox.Show("Proceso completado. Los consecutivos han sido reiniciados.", "Éxito", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // The exception text is shown with the form's caption, and the finally block still
                // re-enables the button afterwards.
                DialogHelper.ShowError("Error al procesar: " + ex.Message, FormMethods.GetFormText(ids: false));
            }
            finally
            {
                // Restores the designer caption; keep this text in step with InitializeComponent
                // or the button will change label after the first run.
                btnResetNumbering.Enabled = true;
                btnResetNumbering.Text = "Actualiza Numeración de Todo";
            }
        }

        private void BtnRecalculateStock_Click(object sender, EventArgs e)
        {
            if (!DialogHelper.ShowQuestion("Esta operación recalculará TODAS las existencias basándose en la suma de los documentos de existencia (Ej. Saldo Inicial + Entradas - Salidas).\n\nEl cálculo puede tomar varios segundos o minutos dependiendo de la cantidad de artículos.\n\n¿Desea continuar?", "Confirmar_Recalculo_Inventario")) return;

            // The lock helper is given the button the work belongs to. The bool type argument
            // matches the return type of RecalculateStockAsync.
            EventHandlerExtensions.RunSafe<bool>(() => ButtonHelper.RunSingleLockAsync(btnRecalculateStock, () => RecalculateStockAsync()), "Error_Recalculo_Inventario");
        }

        /// <summary>
        /// There is no catch block here, so an exception from the service lookup or the rebuild
        /// reaches the caller after the finally block has restored the caption.
        /// </summary>
        private async Task<bool> RecalculateStockAsync()
        {
            try
            {
                // The caption is set before the service lookup, so it shows for the whole rebuild.
                // The finally block below puts the designer caption back.
                btnRecalculateStock.Text = "Procesando...";

                // GetRequiredService throws when the service is not registered rather than
                // returning null, so this null check only catches a missing Services container.
                var stockDocService = Program.ServiceProvider?.GetRequiredService<Belvivex.App.Services.stk.IStockDocService>();
                if (stockDocService == null)
                {
                    CustomMessageBox.Show("Ocurrió un error al obtener el servicio.", FormMethods.GetFormText(ids: false), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // If the container is missing, the method stops here with false after the
                    // error box, and no rebuild is attempted.
                    return false;
                }

                // The result is a tuple whose Success and Message elements are named. Its second
                // element, read as Item2, is shown below as the number of product records updated.
                var result = await stockDocService.RebuildInventoryAsync();

                // Returns true only when the rebuild reports success; every other path returns
                // false.
                if (result.Success)
                {
                    CustomMessageBox.Show($"El recalculo del inventario finalizó.\nSe actualizaron {result.Item2} registros de productos en Inventario", "Éxito", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                }
                else
                {
                    CustomMessageBox.Show("Ocurrió un error.\n" + result.Message, FormMethods.GetFormText(ids: false), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            finally
            {
                // Same caption as the designer sets; the text is restored on success, failure and
                // exceptions alike.
                btnRecalculateStock.Text = "Actualizar Existencia de Todos los Productos";
            }
        }

        /// <summary>
        /// Despite its name, this button opens the numbering reservation diagnostic.
        /// </summary>
        private void BtnLoadEconomicActivityCodes_Click(object sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(() => ShowActiveReservationsAsync(), "Error_Reservas");
        }

        /// <summary>
        /// Reservation keys are read as entity, then branch, separated by underscores. For example
        /// "Invoice_02" lists Invoice with branch 02, while "Invoice" alone gets the "S_C" fallback
        /// and no branch suffix.
        /// </summary>
        private async Task ShowActiveReservationsAsync()
        {
            // The context stays alive until the awaited query finishes, because disposal happens
            // at the end of the method.
            using var db = _dbContextFactory.CreateDbContext();
            // The awaited call finishes before db is disposed. Each result entry pairs a
            // reservation key with a value that carries Number and Time.
            var activeReservations = await SerialNumberGenerator.GetActiveReservationsAsync(db);
            
            // An empty collection produces a single notice and no per-entry text.
            if (!activeReservations.Any())
            {
                CustomMessageBox.Show("No hay reservas de numeración activas en este momento.", "Estado", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The message is built by concatenation, one block per reservation, with the total
                // appended last.
                var msg = "Reservas Activas Actualmente (Usuarios Conectados):\nClave: Ultimo Numero Generado - Hora de Inicio\n\n";
                foreach (var kvp in activeReservations)
                {
                    // Split always yields at least one element, and only the first two parts are
                    // used. "A_B_C" shows branch "B".
                    var keyParts = kvp.Key.Split('_');
                    string entityPart = keyParts.Length > 0 ? keyParts[0] : kvp.Key;
                    // The key is split on underscores, so no part can ever equal "S_C", and that
                    // value marks only a missing branch. A key like "Invoice_" yields an empty
                    // branch, which the check below also leaves unprinted.
                    string branchCode = keyParts.Length > 1 ? keyParts[1] : "S_C";
                    
                    // Entity names that don't parse as an EntityType are shown as the raw key
                    // text.
                    if (Enum.TryParse<AppEnums.EntityType>(entityPart, out var entType))
                    {
                        // Enum.TryParse is case-sensitive here and also accepts numeric text. A
                        // key such as "3_01" therefore parses to EntityType value 3 even when no
                        // member has that value.
                        string entName = AppEnumHelper.GetName(entType);
                        msg += $"• {entName}";
                    }
                    else
                    {
                        msg += $"• {entityPart}";
                    }
                    if (!string.IsNullOrEmpty(branchCode) && branchCode != "S_C")
                    {
                        msg += $" (Sucursal: {branchCode})";
                    }
                    // StartedAt uses a 24-hour clock so entries sort and read unambiguously.
                    msg += $"\n   Último consecutivo: {kvp.Value.Number}\n   Desde: {kvp.Value.Time:yyyy-MM-dd HH:mm:ss}\n\n";
                }
                // This count equals the number of entry blocks appended in the loop above.
                msg += $"Total de Reservas Activas: {activeReservations.Count}";
                CustomMessageBox.Show(msg, "Diagnóstico de Numeración", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Releases the designer container when disposing from code, then calls the base
        /// implementation for everything else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table's row order is header (70 px), reservations, reset, recalculate and fiscal (45
        /// px each). The close button sits outside the table and is the AcceptButton, so Enter
        /// closes the window.
        /// </summary>
        private void InitializeComponent()
        {
            tlpMain = new TableLayoutPanel();
            pnlHeader = new Panel();
            lblTitle = new Label();
            lblSubtitle = new Label();
            btnRecalculateStock = new Button();
            btnLoadEconomicActivityCodes = new Button();
            btnResetNumbering = new Button();
            btnFiscalConsecutive = new Button();
            btnClosePnl = new Button();
            tlpMain.SuspendLayout();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.BackColor = Color.FromArgb(235, 242, 244);
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpMain.Controls.Add(pnlHeader, 0, 0);
            tlpMain.Controls.Add(btnRecalculateStock, 0, 3);
            tlpMain.Controls.Add(btnLoadEconomicActivityCodes, 0, 1);
            tlpMain.Controls.Add(btnResetNumbering, 0, 2);
            tlpMain.Controls.Add(btnFiscalConsecutive, 0, 4);
            tlpMain.Font = new Font("Segoe UI", 9.2F);
            tlpMain.ForeColor = Color.FromArgb(26, 46, 53);
            tlpMain.Location = new Point(13, 13);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new Padding(20, 10, 20, 20);
            tlpMain.RowCount = 5;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            tlpMain.Size = new Size(459, 263);
            tlpMain.TabIndex = 0;
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = Color.FromArgb(235, 242, 244);
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblSubtitle);
            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Font = new Font("Segoe UI", 9.2F);
            pnlHeader.ForeColor = Color.FromArgb(26, 46, 53);
            pnlHeader.Location = new Point(23, 13);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(413, 64);
            pnlHeader.TabIndex = 0;
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.BackColor = Color.Transparent;
            lblTitle.Font = new Font("Segoe UI", 9.2F);
            lblTitle.ForeColor = Color.FromArgb(26, 46, 53);
            lblTitle.Location = new Point(295, 8);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(112, 22);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Utilidades de Administración";
            // 
            // lblSubtitle
            // 
            lblSubtitle.AutoSize = true;
            lblSubtitle.BackColor = Color.Transparent;
            lblSubtitle.Font = new Font("Segoe UI", 9.2F);
            lblSubtitle.ForeColor = Color.FromArgb(26, 46, 53);
            lblSubtitle.Location = new Point(241, 32);
            lblSubtitle.Name = "lblSubtitle";
            lblSubtitle.Size = new Size(142, 22);
            lblSubtitle.TabIndex = 1;
            lblSubtitle.Text = "Solo para administradores";
            // 
            // btnRecalculateStock
            // 
            btnRecalculateStock.BackColor = Color.FromArgb(168, 203, 216);
            btnRecalculateStock.Cursor = Cursors.Hand;
            btnRecalculateStock.FlatAppearance.BorderSize = 0;
            btnRecalculateStock.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnRecalculateStock.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnRecalculateStock.FlatStyle = FlatStyle.Flat;
            btnRecalculateStock.Font = new Font("Segoe UI", 9.2F);
            btnRecalculateStock.ForeColor = Color.FromArgb(26, 46, 53);
            btnRecalculateStock.Location = new Point(103, 173);
            btnRecalculateStock.Name = "btnRecalculateStock";
            btnRecalculateStock.Size = new Size(333, 26);
            btnRecalculateStock.TabIndex = 2;
            btnRecalculateStock.Text = "Actualizar Existencia de Todos los Productos";
            btnRecalculateStock.UseVisualStyleBackColor = false;
            // 
            // btnLoadEconomicActivityCodes
            // 
            btnLoadEconomicActivityCodes.BackColor = Color.FromArgb(168, 203, 216);
            btnLoadEconomicActivityCodes.Cursor = Cursors.Hand;
            btnLoadEconomicActivityCodes.FlatAppearance.BorderSize = 0;
            btnLoadEconomicActivityCodes.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnLoadEconomicActivityCodes.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnLoadEconomicActivityCodes.FlatStyle = FlatStyle.Flat;
            btnLoadEconomicActivityCodes.Font = new Font("Segoe UI", 9.2F);
            btnLoadEconomicActivityCodes.ForeColor = Color.FromArgb(26, 46, 53);
            btnLoadEconomicActivityCodes.Location = new Point(103, 83);
            btnLoadEconomicActivityCodes.Name = "btnLoadEconomicActivityCodes";
            btnLoadEconomicActivityCodes.Size = new Size(333, 26);
            btnLoadEconomicActivityCodes.TabIndex = 9;
            btnLoadEconomicActivityCodes.Text = "Ver Claves Act. Económica";
            btnLoadEconomicActivityCodes.UseVisualStyleBackColor = false;
            // 
            // btnResetNumbering
            // 
            btnResetNumbering.BackColor = Color.FromArgb(168, 203, 216);
            btnResetNumbering.Cursor = Cursors.Hand;
            btnResetNumbering.FlatAppearance.BorderSize = 0;
            btnResetNumbering.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnResetNumbering.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnResetNumbering.FlatStyle = FlatStyle.Flat;
            btnResetNumbering.Font = new Font("Segoe UI", 9.2F);
            btnResetNumbering.ForeColor = Color.FromArgb(26, 46, 53);
            btnResetNumbering.Location = new Point(103, 128);
            btnResetNumbering.Name = "btnResetNumbering";
            btnResetNumbering.Size = new Size(333, 26);
            btnResetNumbering.TabIndex = 1;
            btnResetNumbering.Text = "Actualiza Numeración de Todo";
            btnResetNumbering.UseVisualStyleBackColor = false;
            // 
            // btnFiscalConsecutive
            // 
            btnFiscalConsecutive.BackColor = Color.FromArgb(168, 203, 216);
            btnFiscalConsecutive.Enabled = false;
            btnFiscalConsecutive.FlatAppearance.BorderSize = 0;
            btnFiscalConsecutive.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnFiscalConsecutive.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnFiscalConsecutive.FlatStyle = FlatStyle.Flat;
            btnFiscalConsecutive.Font = new Font("Segoe UI", 9.2F);
            btnFiscalConsecutive.ForeColor = Color.FromArgb(26, 46, 53);
            btnFiscalConsecutive.Location = new Point(103, 218);
            btnFiscalConsecutive.Name = "btnFiscalConsecutive";
            btnFiscalConsecutive.Size = new Size(333, 26);
            btnFiscalConsecutive.TabIndex = 3;
            btnFiscalConsecutive.Text = "Consecutivos Fiscales";
            btnFiscalConsecutive.UseVisualStyleBackColor = false;
            btnFiscalConsecutive.Visible = false;
            // 
            // btnClosePnl
            // 
            btnClosePnl.BackColor = Color.FromArgb(168, 203, 216);
            btnClosePnl.Cursor = Cursors.Hand;
            btnClosePnl.FlatAppearance.BorderSize = 0;
            btnClosePnl.FlatAppearance.MouseDownBackColor = Color.FromArgb(0, 118, 146);
            btnClosePnl.FlatAppearance.MouseOverBackColor = Color.FromArgb(12, 138, 166);
            btnClosePnl.FlatStyle = FlatStyle.Flat;
            btnClosePnl.Font = new Font("Segoe UI", 9.2F);
            btnClosePnl.ForeColor = Color.FromArgb(26, 46, 53);
            btnClosePnl.Location = new Point(386, 288);
            btnClosePnl.Name = "btnClosePnl";
            btnClosePnl.Size = new Size(85, 26);
            btnClosePnl.TabIndex = 5;
            btnClosePnl.Text = "Cerrar";
            btnClosePnl.UseVisualStyleBackColor = false;
            // 
            // FrmAdminTools
            // 
            AcceptButton = btnClosePnl;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = SystemColors.Window;
            ClientSize = new Size(484, 327);
            Controls.Add(tlpMain);
            Controls.Add(btnClosePnl);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumFormSize = new Size(500, 350);
            MinimumSize = new Size(500, 350);
            Name = "FrmAdminTools";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Utilidades de Administración";
            tlpMain.ResumeLayout(false);
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            ResumeLayout(false);
        }
    }
}
