using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Reports.Prs
{
    /// <summary>
    /// Controls that this form's InitializeComponent creates and lays out, declared here because no
    /// piece of the form declared them.
    /// </summary>
    public partial class FrmPersonProfileReport
    {
        private CancellationTokenSource _floatDataCts;
        private System.Data.DataTable _profileData;
        private CancellationTokenSource _referencesCts;
        private System.Windows.Forms.Button altAttendee;
        private System.Windows.Forms.Button btnODetailedAllPersonsTaxInsExpExempt;
        private Belvivex.App.Controls.DataGridViewTotals dgdDetailed4AllPersons;
        private Belvivex.App.Controls.DataGridViewTotals dgv4ALLPersons_EmployeesAppr_Totals;
        private Belvivex.App.Controls.DataGridViewTotals dgv4ALLPersons_Fund_Totals;
        private Belvivex.App.Controls.DataGridViewTotals dgv4ALLPersons_Kasr_Totals;
        private Belvivex.App.Controls.DataGridViewTotals dgv4ALLPersons_SalaryDed_Totals;
        private Belvivex.App.Controls.DataGridViewTotals dgv4ALLPersons_Ssr_Totals;
        private Belvivex.App.Controls.DataGridViewTotals dgv4ALLPersons_Tax_Totals;
        private Belvivex.App.Controls.DataGridViewTotals dgv4ALLPersons_Totals;
        private Belvivex.App.Controls.DataGridViewTotals dgv4Person_Totals;
        private Belvivex.App.Controls.DataGridViewTotals dgvPersons_Totals;
        private System.Windows.Forms.Panel flpDetailedGridYear;
        private System.Windows.Forms.Panel flpTitles;
        private System.Windows.Forms.TableLayoutPanel mainMenu;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button personFund;
        private System.Windows.Forms.Button personKasr;
        private System.Windows.Forms.FlowLayoutPanel personsMenu;
        private System.Windows.Forms.Button rbtnDetailedAllPersonsEmpAppraisal;
        private System.Windows.Forms.Button rbtnDetailedAllPersonsSSR;
        private System.Windows.Forms.Button rbtnDetailedAllPersonsSalaryDeduction;
        private System.Windows.Forms.Button rbtnDetailedAllPersonsTotals;
        private System.Windows.Forms.Button rbtnDetailedPersonYear;
        private System.Windows.Forms.Button reportDashboard;
    }
}
