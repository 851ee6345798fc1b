using Belvivex.App.Controls;

namespace Belvivex.App.Forms.Prs
{
    /// <summary>
    /// Controls that this form's InitializeComponent creates and lays out, declared here because no
    /// piece of the form declared them.
    /// </summary>
    public partial class FrmPersonList
    {
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationTokenSource _filterCts;
    }
}
