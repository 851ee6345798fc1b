namespace Belvivex.App.Modules.TaxModule.Forms;

/// <summary>Preview of a prepared tax invoice report (the report engine's own preview window).</summary>
public class FrmFactorPreview : FastReport.Preview.PreviewForm
{
    public FrmFactorPreview(FastReport.Report report) : base(report)
    {
        RightToLeft = RightToLeft.Yes;
    }
}
