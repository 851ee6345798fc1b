/*
 * Shows a person's float accounts as projected rows and returns the one the user picks. Accept
 * maps the current row back to the original entity by its Id, so the caller gets the full account
 * rather than the projection. If the dialog is cancelled, SelectedFloatAccount stays null.
 */
using Belvivex.App.Forms.Common;
using Belvivex.Core.Data.Models;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Lets the user pick one of a person's float accounts when the person has more than one.
    /// OK (button, Enter or double click) sets SelectedFloatAccount to the current row's account.
    /// </summary>
    public class FrmFloatAccountSelectDialog : BaseForm
    {
        private readonly List<FloatAccounts> _floatAccounts;
        private DataGridView dgvFloatAccounts;
        private Button btnOk;
        private Button btnCancel;

        public FloatAccounts? SelectedFloatAccount { get; private set; }

        public FrmFloatAccountSelectDialog(List<FloatAccounts> floatAccounts)
        {
            // A null list becomes an empty one, so the grid simply shows no rows.
            _floatAccounts = floatAccounts ?? new List<FloatAccounts>();
            InitializeComponent();

            // The null-conditional access leaves the person, province and county cells empty when
            // a navigation is null.
            dgvFloatAccounts.DataSource = _floatAccounts
                .Select(fa => new
                {
                    fa.Id,
                    fa.Code,
                    fa.Name,
                    PersonName = fa.Person?.Name,
                    ProvinceName = fa.Person?.Province?.Name,
                    CountyName = fa.Person?.County?.Name
                })
                .ToList();
        }

        private void Accept()
        {
            // With no current row, the dialog stays open and nothing is selected.
            if (dgvFloatAccounts.CurrentRow?.DataBoundItem is not { } row)
                return;
            var id = (long)row.GetType().GetProperty("Id")!.GetValue(row)!;
            SelectedFloatAccount = _floatAccounts.FirstOrDefault(fa => fa.Id == id);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            dgvFloatAccounts = new DataGridView();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();

            dgvFloatAccounts.Name = "dgvFloatAccounts";
            dgvFloatAccounts.ReadOnly = true;
            dgvFloatAccounts.AllowUserToAddRows = false;
            dgvFloatAccounts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvFloatAccounts.MultiSelect = false;
            dgvFloatAccounts.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvFloatAccounts.Location = new Point(10, 10);
            dgvFloatAccounts.Size = new Size(560, 300);
            dgvFloatAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvFloatAccounts.RightToLeft = RightToLeft.Yes;
            dgvFloatAccounts.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Accept(); };
            dgvFloatAccounts.DataBindingComplete += (s, e) =>
            {
                if (dgvFloatAccounts.Columns["Id"] is { } id) id.Visible = false;
                if (dgvFloatAccounts.Columns["Code"] is { } code) code.HeaderText = "کد";
                if (dgvFloatAccounts.Columns["Name"] is { } name) name.HeaderText = "حساب";
                if (dgvFloatAccounts.Columns["PersonName"] is { } person) person.HeaderText = "شخص";
                if (dgvFloatAccounts.Columns["ProvinceName"] is { } province) province.HeaderText = "استان";
                if (dgvFloatAccounts.Columns["CountyName"] is { } county) county.HeaderText = "شهرستان";
            };

            btnOk.Name = "btnOk";
            btnOk.Text = "انتخاب";
            btnOk.Location = new Point(480, 320);
            btnOk.Size = new Size(90, 30);
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Click += (s, e) => Accept();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "انصراف";
            btnCancel.Location = new Point(380, 320);
            btnCancel.Size = new Size(90, 30);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(dgvFloatAccounts);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            CancelButton = btnCancel;
            ClientSize = new Size(580, 360);
            StartPosition = FormStartPosition.CenterParent;
            RightToLeft = RightToLeft.Yes;
            Name = "FrmFloatAccountSelectDialog";
            Text = "انتخاب حساب شخص";
            ResumeLayout(false);
        }
    }
}
