/*
 * Puts a running LoadingSpinner over every visible open form and later removes all of them.
 * ShowAll and HideAll share the _active list of form and spinner pairs under _lock. HideAll stops,
 * detaches and disposes each listed spinner, then empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Belvivex.App.Controls;

namespace Belvivex.App.Utilities.Helpers;

[Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
public static class GlobalLoadingOverlay
{
    private static readonly List<(Form form, LoadingSpinner spinner)> _active = new();
    private static readonly object _lock = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ShowAll(string text = "در حال پردازش...")
    {
        lock (_lock)
        {
            foreach (Form form in Application.OpenForms)
            {
                // Hidden or disposed forms are skipped, and a form already listed gets no second
                // spinner. Repeated ShowAll calls therefore only cover forms that have become
                // visible since.
                if (form is { IsDisposed: false, Visible: true } &&
                    !_active.Any(x => x.form == form))
                {
                    var spinner = new LoadingSpinner
                    {
                        LoadingText = text,
                        ShowDelayMs = 0,
                        Dock = DockStyle.Fill
                    };

                    form.Controls.Add(spinner);
                    spinner.BringToFront();
                    spinner.Start();

                    _active.Add((form, spinner));
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void HideAll()
    {
        lock (_lock)
        {
            foreach (var (form, spinner) in _active)
            {
                try
                {
                    spinner.Stop();

                    // Spinners on disposed forms are not removed but are still disposed. An
                    // exception from one pair is swallowed so the remaining pairs are still
                    // cleaned up.
                    if (!form.IsDisposed && form.Controls.Contains(spinner))
                        form.Controls.Remove(spinner);

                    spinner.Dispose();
                }
                catch { }
            }

            // The list is cleared only after the loop, because changing it during foreach would
            // throw.
            _active.Clear();
        }
    }
}
