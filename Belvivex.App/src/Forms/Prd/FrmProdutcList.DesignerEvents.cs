/*
 * Connects events of the product list form to its private single-letter methods; each handler is a
 * one-line expression body that ignores its sender and event arguments. Most handlers pass a
 * lambda and a second value, either a member value or an empty string, to
 * EventHandlerExtensions.RunSafe, while a few call their method straight away.
 */
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Prd
{
    public partial class FrmProdutcList
    {
        #region Events

        /// <summary>
        /// These handlers go through RunSafe for error handling, while the log, pop-up, exit and
        /// second-button handlers call their methods directly, so exceptions there are not caught
        /// here.
        /// </summary>
        private void B1CopyClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => C(), lQ);
        /// <summary>
        /// Because the call is wrapped in a lambda, d is invoked by RunSafe rather than before
        /// RunSafe is entered.
        /// </summary>
        private void BtnHeadCorrectionClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => d(), "");
        private void BtnCorrectionClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => c(), "");
        private void B1SearchClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => E(), lS);
        private void B1PasteClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => D(), lR);
        private void BtnDescriptionClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => e(), "");
        private void B1LogClick(object? s, EventArgs v) => g();
        private void B1PopUpClick(object? s, EventArgs v) => G();
        private void ToolBarExit2007Click(object? s, EventArgs v) => H();
        private void B1ExcelClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => F(), lT);
        private void B2Button1ClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => f(), "");
        /// <summary>
        /// Unlike its neighbours B2Button1, 3 and 4, this handler calls h directly.
        /// </summary>
        private void B2Button2Click(object? s, EventArgs v) => h();
        private void B2Button3ClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => i(), "");
        private void B1ReportClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => J(), "");
        private void B2Button4ClickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => j(), "");
        /// <summary>
        /// The timer tick handler also goes through RunSafe, so K runs once for every tick the
        /// timer raises.
        /// </summary>
        private void TmCloseTickAsync(object? s, EventArgs v) => EventHandlerExtensions.RunSafe(() => K(), "");
        #endregion
    }
}
