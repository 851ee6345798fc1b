using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Prd
{
    /// <summary>
    /// The layout (InitializeComponent, FrmProdutcList.2.cs) names the list's controls by short
    /// names; FrmProdutcList.cs declares the same controls, in the same order, by their readable
    /// names. Each short name here is the readable field under its other name.
    /// </summary>
    public partial class FrmProdutcList
    {
        private CancellationTokenSource _cts;
        private DataGridViewTotals aWR { get => dataGridView; set => dataGridView = value; }
        private SplitContainer aWr { get => splitContainer; set => splitContainer = value; }
        private DataGridView aWS { get => dgvDetails; set => dgvDetails = value; }
        private BaseToolbar aWT { get => topToolbar; set => topToolbar = value; }
        private Button aWs { get => btnToggleDetails; set => btnToggleDetails = value; }
        private Panel aWt { get => toolbarPanel; set => toolbarPanel = value; }
        private BaseToolbar aWU { get => bottomToolbar; set => bottomToolbar = value; }
    }
}
