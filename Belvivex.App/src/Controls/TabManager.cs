/*
 * Routes tab requests from anywhere in the app to one shared TabHost stored in a static field,
 * which must be assigned before tabs can open. Each call checks that the host exists and is not
 * disposed, then forwards to the host on its UI thread. The generic overload turns a form type and
 * constructor arguments into a factory that the host calls later.
 */
using Belvivex.App;
using System;
using System.Windows.Forms;

namespace Belvivex.App.Controls
{
    public static class TabManager
    {
        /// <summary>
        /// Null until some caller assigns MainTabHost.
        /// </summary>
        private static TabHost _mainTabHost;

        /// <summary>Main ekran su anki TabHost referansi</summary>
        public static TabHost MainTabHost
        {
            get => _mainTabHost;
            set => _mainTabHost = value;
        }

        /// <summary>
        /// Tab acar
        /// </summary>
        public static void OpenTab(string title, Func<Form> formFactory, bool replaceIfExists = false)
        {
            // A missing host shows an error box and returns instead of throwing.
            if (MainTabHost == null || MainTabHost.IsDisposed)
            {
                MessageBox.Show(LangResources.Messages.MainTabHostNotReady, LangResources.Messages.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // UI thread qorunmasi
            if (MainTabHost.InvokeRequired)
            {
                // Invoke is synchronous, so the caller waits until the host finishes, and
                // exceptions come back through it.
                MainTabHost.Invoke(new Action(() => MainTabHost.OpenTab(title, formFactory, replaceIfExists)));
            }
            else
            {
                MainTabHost.OpenTab(title, formFactory, replaceIfExists);
            }
        }

        /// <summary>
        /// Typed form ile tab ac. Constructor-e gore avtomatik yaradilir
        /// </summary>
        public static void OpenTab<T>(string title, params object[] args) where T : Form, new()
        {
            // The form is built only when the host calls this factory, and Activator picks the
            // constructor whose parameters match args.
            OpenTab(title, () =>
            {
                try
                {
                    var form = Activator.CreateInstance(typeof(T), args) as T;
                    if (form == null)
                        throw new InvalidOperationException(LangResources.Messages.FormCreateFailed + typeof(T).Name);
                    return form;
                }
                catch (Exception ex)
                {
                    // This catch also wraps the null-check exception, so that failure gets two
                    // layers of message.
                    throw new InvalidOperationException(LangResources.Messages.FormCreateFailedWithReason + typeof(T).Name + LangResources.Messages.FormCreateReasonSuffix + ex.Message, ex);
                }
            });
        }

        /// <summary>Butun acilmis tablari baghla</summary>
        public static void CloseAllTabs()
        {
            // Unlike OpenTab, a missing host is ignored silently here.
            if (MainTabHost == null || MainTabHost.IsDisposed) return;

            if (MainTabHost.InvokeRequired)
            {
                MainTabHost.Invoke(new Action(() => MainTabHost.CloseAllTabs()));
            }
            else
            {
                MainTabHost.CloseAllTabs();
            }
        }
    }
}
