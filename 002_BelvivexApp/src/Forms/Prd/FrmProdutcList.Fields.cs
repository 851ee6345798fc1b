namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// Controls that this form's InitializeComponent creates and lays out, declared here because no
    /// piece of the form declared them.
    /// </summary>
    public partial class FrmProdutcList
    {
        private CancellationTokenSource _cts;
        private DataGridViewTotals aWR;
        private DataGridView aWS;
        private BaseToolbar aWT;
        private BaseToolbar aWU;
        private SplitContainer aWr;
        private Button aWs;
        private Panel aWt;
    }
}
