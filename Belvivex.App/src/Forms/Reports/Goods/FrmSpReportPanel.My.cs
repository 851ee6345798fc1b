namespace Belvivex.App.Forms.Reports.Goods
{
    public partial class FrmSpReportPanel
    {
        /// <summary>
        /// The texts of the panel's buttons and tabs.
        /// </summary>
        private Belvivex.App.My My { get; } = new Belvivex.App.My();
    }
}
