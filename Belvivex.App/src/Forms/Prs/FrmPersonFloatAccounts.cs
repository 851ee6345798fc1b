/*
 * Shows a WinForms grid for one person's floating accounts and lets the button in a row save a new
 * floating account to the database. The constructor builds the designer layout and stores the
 * person id and context factory. It then runs LoadDataAsync through RunWithHiddenLoading, which
 * defines the six columns and only after that subscribes to CellClick. Each click goes through
 * RunSafe to AddAccountAsync. That method reads the row's Account text, looks up a matching
 * account type whose ParentId is 1 in a fresh context, and inserts a FloatAccounts record for the
 * current session's company and branch, reporting the result or any error in a message box.
 */
using Belvivex.App.Dtos;
using Belvivex.App.Utilities.Helpers;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Grid of one person's floating accounts; the row button saves a new account under the
    /// top-level type named in that row.
    /// </summary>
    public class FrmPersonFloatAccounts : Common.BaseForm
    {
        /// <summary>
        /// The factory is used to create a short-lived context for each save instead of one context
        /// held for the form's lifetime.
        /// </summary>
        private readonly IDbContextFactory<DBContext> _factory;
        private readonly long _personId;
        /// <summary>
        /// Designer container that is disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DataGridView dataGridView1;

        public FrmPersonFloatAccounts(long personId, IDbContextFactory<DBContext> dbContextFactory)
        {
            InitializeComponent();
            _personId = personId;
            _factory = dbContextFactory;

            // Runs after InitializeComponent, because LoadDataAsync needs dataGridView1 to exist.
            this.RunWithHiddenLoading(LoadDataAsync);
        }

        private async Task LoadDataAsync()
        {
            // Clearing first stops the six columns from being added a second time if this method
            // runs again.
            dataGridView1.Columns.Clear();
            // Only the columns defined below are shown; data is matched to them through
            // DataPropertyName, which equals each column's Name.
            dataGridView1.AutoGenerateColumns = false;
            // Users can add rows, delete rows and edit cells in place, and EditOnEnter opens a
            // cell's editor as soon as the cell gets focus.
            dataGridView1.AllowUserToAddRows = true;
            dataGridView1.AllowUserToDeleteRows = true;
            dataGridView1.ReadOnly = false;
            dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;


            // The order of the entries is the order of the columns on screen. Name is also the
            // DataPropertyName for the text and check-box columns, and it is the key
            // AddAccountAsync uses to find cells and the button column.
            var coloumns = new[]
            {
                new {Header="No",Name="No",Width=50,ReadOnly=true},
                new {Header="نام حساب ",Name="Account",Width=300,ReadOnly=false},
                new {Header="حساب",Name="AddAccount",Width=80,ReadOnly=false},
                new {Header="نوع",Name="Unit",Width=80,ReadOnly=false},
                new {Header="صاحب حساب",Name="Person",Width=300,ReadOnly=false},
                new {Header="در دسترس",Name="IsActive",Width=60,ReadOnly=true},
            };

            foreach (var col in coloumns)
            {
                if (col.Name == "AddAccount")
                {
                    // Has no DataPropertyName; every row shows the same button text.
                    var btn = new DataGridViewButtonColumn
                    {
                        HeaderText = col.Header,
                        Name = col.Name,
                        Text = "حساب",
                        UseColumnTextForButtonValue = true,
                        Width = col.Width,
                        ReadOnly = col.ReadOnly
                    };
                    dataGridView1.Columns.Add(btn);
                }
                else if (col.Name == "IsActive")
                {
                    // IsActive is read-only, so the check box only shows the flag and cannot
                    // toggle it.
                    var checkBoxCol = new DataGridViewCheckBoxColumn
                    {
                        HeaderText = col.Header,
                        DataPropertyName = col.Name,
                        Name = col.Name,
                        Width = col.Width,
                        ReadOnly = col.ReadOnly
                    };
                    dataGridView1.Columns.Add(checkBoxCol);
                }
                else
                {
                    var textCol = new DataGridViewTextBoxColumn
                    {
                        HeaderText = col.Header,
                        DataPropertyName = col.Name,
                        Name = col.Name,
                        Width = col.Width,
                        ReadOnly = col.ReadOnly
                    };
                    dataGridView1.Columns.Add(textCol);
                }
            }

            // Attached once the columns exist, since AddAccountAsync looks up the AddAccount
            // column by name.
            dataGridView1.CellClick += DataGridView1_CellClick;
        }

        private void DataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // CellClick is a void event, so the async work goes to RunSafe as a delegate that
            // captures the clicked row and column.
            EventHandlerExtensions.RunSafe(() => AddAccountAsync(e));
        }

        private async Task AddAccountAsync(DataGridViewCellEventArgs e)
        {
            // The header row has RowIndex -1; only clicks on a data row's button go on.
            if (e.RowIndex <0 || e.ColumnIndex != dataGridView1.Columns["AddAccount"].Index) return;

            try
            {
                var row = dataGridView1.Rows[e.RowIndex];
                // An empty Account cell gives null here.
                string parentName = row.Cells["Account"].Value?.ToString();

                await using var context =  _factory.CreateDbContext();
                // Only types with ParentId 1 match; if names repeat, the first match is used.
                var parentAccount = await context.FloatAccountTypes
                .FirstOrDefaultAsync(a => a.Name == parentName && a.ParentId == (long?)1);

                // If no type matches, nothing is saved and no message is shown.
                if (parentAccount == null) return;

                // Code is the local time down to the second as 14 digits, so two saves in the same
                // second get equal codes. Name and Description are both built from the type name
                // that was found.
                var newAcc = new FloatAccounts
                {
                    CompanyId = Session.Current.CompanyId,
                    BranchId = Session.Current.BranchId,
                    FloatAccountTypeId = parentAccount.Id,
                    Code = DateTime.Now.ToString("yyyyMMddHHmmss"),
                    Name = parentName + " جدید",
                    IsActive = true,
                    Description = "حساب جدید برای " + parentName,
                    UniqueId = Guid.NewGuid(),
                    InsertServerDateTime = DateTime.Now
                };

                context.FloatAccounts.Add(newAcc);
                // The success message comes only after this save finishes, so a failed save goes
                // to the catch block instead.
                await context.SaveChangesAsync();

                MessageBox.Show("حساب شناور جدید برای نوع " + parentName + " با موفقیت ثبت شد");
            }
            catch (Exception ex)
            {
                // Any lookup or save error ends here as a message; the context is already disposed
                // by then.
                MessageBox.Show("خطا: " + ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Base cleanup always runs, after the designer container has been disposed when there
            // is one.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and its header, cell and row-header styles. BeginInit and SuspendLayout
        /// delay layout work until EndInit and ResumeLayout, so all the settings apply together.
        /// The form's minimum size is larger than its 800×450 client area, leaving room for the
        /// window frame.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            dataGridView1 = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.BackgroundColor = Color.FromArgb(127, 179, 201);
            dataGridView1.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            columnHeadersStyle.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            columnHeadersStyle.ForeColor = Color.White;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = Color.FromArgb(232, 240, 242);
            defaultCellStyle.Font = new Font("Segoe UI", 9.2F);
            defaultCellStyle.ForeColor = Color.FromArgb(26, 46, 53);
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = Color.White;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dataGridView1.DefaultCellStyle = defaultCellStyle;
            dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.Font = new Font("Segoe UI", 9.2F);
            dataGridView1.Location = new Point(2, -1);
            dataGridView1.Name = "dataGridView1";
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = Color.FromArgb(32, 81, 90);
            rowHeadersStyle.Font = new Font("Segoe UI", 9.2F);
            rowHeadersStyle.ForeColor = Color.White;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            dataGridView1.RowHeadersDefaultCellStyle = rowHeadersStyle;
            dataGridView1.Size = new Size(796, 450);
            dataGridView1.TabIndex = 1;
            // 
            // FrmPersonFloatAccounts
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(800, 450);
            Controls.Add(dataGridView1);
            MinimumFormSize = new Size(816, 489);
            MinimumSize = new Size(816, 489);
            Name = "FrmPersonFloatAccounts";
            Text = "حساب های شناور";
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }
    }
}
