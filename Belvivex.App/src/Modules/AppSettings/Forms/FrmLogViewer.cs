/*
 * Admin-only viewer that reads recent entries of one log level from AppLogger, renders them as an
 * HTML table in an embedded WebBrowser, and can export or clear them. The constructor builds the
 * controls, writes the browser emulation registry value, then runs InitializeFormAsync, which
 * checks admin rights, fills the level combo with its handler detached and loads once.
 * LoadLogsAsync calls GetLogs, which takes the count from the text box and the level from the
 * combo, then passes the entries to GenerateExcelHtml. GenerateExcelHtml splits each entry through
 * ParseLogEntry and ExtractRecordDetail into a title and a body. Changing the level, leaving the
 * count box and both clear actions reload. Export re-reads the logs and writes either the same
 * HTML or plain text.
 */
using System.Runtime.Versioning;
using System.Diagnostics;
using Belvivex.App.Utilities.Helpers;
using Belvivex.App.Utilities.Logger;
using Belvivex.App.Forms.Common;
using Belvivex.App.Dtos;

namespace Belvivex.App.Modules.AppSettings.Forms
{
    #region Designer Class
    /// <summary>
    /// The state shared by every method is the combo's selected item and the count box text;
    /// methods read both directly instead of passing them along.
    /// </summary>
    public class FrmLogViewer : BaseForm
    {
        #region Private Fields
        private System.ComponentModel.IContainer? components = null;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        /// <summary>
        /// Shows the markup built by GenerateExcelHtml, assigned through DocumentText on each load.
        /// </summary>
        private System.Windows.Forms.WebBrowser webBrowserMain;
        private System.Windows.Forms.ToolStripLabel toolLogType;
        /// <summary>
        /// Its selected LogTypeComboItem decides which reader GetLogs calls, the header colors and
        /// titles in the table, and the export file name.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox toolLogLevel;
        private System.Windows.Forms.ToolStripButton toolExport;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        /// <summary>
        /// Shows the loading text during a load, then the entry count once the load succeeds.
        /// </summary>
        private System.Windows.Forms.ToolStripLabel toolCountLabel;
        /// <summary>
        /// GetLogs parses this text on each read; the designer default "100" matches the fallback
        /// used for invalid input.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox toolCountTextBox;
        private System.Windows.Forms.ToolStripButton toolClear;
        #endregion

        #region Custom Constructor
        /// <summary>
        /// The order matters: controls must exist before the registry write and the first load, and
        /// the emulation value is written before any document is assigned to the browser.
        /// </summary>
        public FrmLogViewer()
        {
            InitializeComponent();
            SetBrowserEmulation();
            this.RunWithHiddenLoading(InitializeFormAsync);
        }
        #endregion

        #region Methods

        #region Private Methods

        #region Initialize Methods
        /// <summary>
        /// A non-admin user gets a warning and the form closes before the combo is filled, so no
        /// log is ever read.
        /// </summary>
        private async Task InitializeFormAsync()
        {
            // Security Check: Admin Only
            if (!Session.Current.IsAdmin)
            {
                CustomMessageBox.Show("شما مجاز به دسترسی به این بخش نیستید (مخصوص مدیر سیستم).", "دسترسی غیرمجاز", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }

            // Setup Combo items before configuring event handlers
            SetupLogLevelComboItems();
            
            // The first load uses the first combo item (Error) and whatever count the text box
            // holds, which is "100" by default.
            await LoadLogsAsync();
        }

        private void SetupLogLevelComboItems()
        {
            // Detach the handler before refilling the list. Clearing the items and setting
            // SelectedIndex would otherwise fire a reload, or two, since InitializeComponent has
            // already attached it. The initialize method loads once on its own afterwards.
            toolLogLevel.SelectedIndexChanged -= toolLogLevel_SelectedIndexChanged;
            toolLogLevel.Items.Clear();
            toolLogLevel.Items.AddRange(new object[] {
                new LogTypeComboItem(Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Error, "خطاها"),
                new LogTypeComboItem(Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Fatal, "خطاهای مرگبار"),
                new LogTypeComboItem(Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Warning, "هشدارها"),
                new LogTypeComboItem(Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Info, "اطلاعات"),
                new LogTypeComboItem(Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Debug, "دیباگ"),
                new LogTypeComboItem(Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Operation, "عملیات"),
                new LogTypeComboItem(Belvivex.App.Utilities.Logger.AppLogger.LogLevel.TaxInquiry, "استعلام عملیاتی")
            });
            toolLogLevel.SelectedIndex = 0;
            // Attach again only after the selection is settled, so only later user choices trigger
            // a reload.
            toolLogLevel.SelectedIndexChanged += toolLogLevel_SelectedIndexChanged;
        }
        #endregion

        #region Logic Methods

        /// <summary>
        /// Writes a DWORD of 11001 named after the running executable under the current user's
        /// FEATURE_BROWSER_EMULATION key. The WebBrowser control reads that key to choose its
        /// rendering mode. Any registry or process error is swallowed so the form still opens.
        /// </summary>
        private static void SetBrowserEmulation()
        {
            try
            {
                // Environment.ProcessPath is tried first, then the main module's file name, and an
                // empty string last, so Path.GetFileName always gets a non-null argument.
                string? processPath = Environment.ProcessPath ?? Process.GetCurrentProcess().MainModule?.FileName ?? string.Empty;
                string exeName = Path.GetFileName(processPath);
                // With no executable name there is no value name to write under, so the emulation
                // setting is skipped.
                if (string.IsNullOrWhiteSpace(exeName)) return;

                using Microsoft.Win32.RegistryKey? fixKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION");
                fixKey?.SetValue(exeName, 11001, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Each call reads the logs again and replaces the whole document; nothing is cached
        /// between loads. On failure the label keeps the loading text and the browser keeps its
        /// previous document, while the cursor is restored in every case.
        /// </summary>
        private async Task LoadLogsAsync()
        {
            toolCountLabel.Text = "در حال بارگذاری...";
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // دادن فرصت به UI برای بروزرسانی
                await Task.Yield();

                // After Task.Yield the continuation returns to the UI thread through the WinForms
                // synchronization context, so reading and HTML building still run there.
                var logs = GetLogs();
                string html = GenerateExcelHtml(logs);
                webBrowserMain.DocumentText = html;

                toolCountLabel.Text = $"تعداد موارد نمایش: {logs.Count}";
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                CustomMessageBox.Show("خطا در بارگذاری لاگ‌ها: " + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns an empty list, not null, when nothing is selected or the level has no matching
        /// reader. Callers rely on this for Count.
        /// </summary>
        private List<string> GetLogs()
        {
            int count;
            // Paste can bypass the KeyPress filter. Non-numeric, zero, negative or overflowing
            // input (for example "99999999999") falls back to 100.
            if (!int.TryParse(toolCountTextBox.Text, out count) || count <= 0)
            {
                count = 100;
            }

            // With no selection, nothing is read.
            if (toolLogLevel.SelectedItem is not LogTypeComboItem item)
                return new List<string>();

            // Each combo level maps to its own AppLogger reader, and all readers get the same
            // count. A level added to the combo without a case here yields an empty list.
            return item.LogType switch
            {
                AppLogger.LogLevel.Error => AppLogger.GetRecentErrors(count),
                AppLogger.LogLevel.Fatal => AppLogger.GetRecentFatalErrors(count),
                AppLogger.LogLevel.Warning => AppLogger.GetRecentWarnings(count),
                AppLogger.LogLevel.Info => AppLogger.GetRecentInfo(count),
                AppLogger.LogLevel.Debug => AppLogger.GetRecentDebug(count),
                AppLogger.LogLevel.Operation => AppLogger.GetRecentOperations(count),
                AppLogger.LogLevel.TaxInquiry => AppLogger.GetRecentTaxInquiries(count),
                _ => new List<string>()
            };
        }
        #endregion

        #region Event Handlers

        private void toolLogLevel_SelectedIndexChanged(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(LoadLogsAsync);
        }

        /// <summary>
        /// Reloads every time the box loses focus, even if the text did not change.
        /// </summary>
        private void toolCountTextBox_Leave(object? sender, EventArgs e)
        {
            EventHandlerExtensions.RunSafe(LoadLogsAsync);
        }

        /// <summary>
        /// Control characters pass, so Backspace and clipboard shortcuts still work. char.IsDigit
        /// accepts any Unicode decimal digit, such as Persian digits, which int.TryParse then
        /// rejects, so GetLogs falls back to 100.
        /// </summary>
        private void toolCountTextBox_KeyPress(object? sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clearing happens only after the user confirms. The success message is shown only if
        /// ClearAllLogs returns without throwing; a failure is logged and shown instead.
        /// </summary>
        private void toolClear_Click(object? sender, EventArgs e)
        {
            if (!DialogHelper.ShowQuestion("آیا از پاک کردن تمام لاگ‌های سیستم (Error, Fatal, Info, Debug, etc.) اطمینان دارید؟", "هشدار"))
                return;

            try
            {
                AppLogger.ClearAllLogs();
                EventHandlerExtensions.RunSafe(LoadLogsAsync);
                DialogHelper.ShowSuccess("تمام فایل‌های لاگ با موفقیت پاک شدند.");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                DialogHelper.ShowError("خطا در پاکسازی: " + ex.Message);
            }
        }

        /// <summary>
        /// With no selection the handler returns silently, before any prompt.
        /// </summary>
        private void toolClearCurrent_Click(object? sender, EventArgs e)
        {
            if (toolLogLevel.SelectedItem is not LogTypeComboItem item)
                return;

            // Interpolating the item uses its ToString, so the prompt shows the display text.
            if (!DialogHelper.ShowQuestion($"آیا از پاک کردن لاگ '{item}' اطمینان دارید؟", "هشدار"))
                return;

            try
            {
                // Only the files of the selected level are cleared, and then the view reloads for
                // that same level.
                AppLogger.ClearSelectedLog(item.LogType);
                EventHandlerExtensions.RunSafe(LoadLogsAsync);
                DialogHelper.ShowSuccess("لاگ انتخاب شده با موفقیت پاک شد.");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                DialogHelper.ShowError("خطا در پاکسازی: " + ex.Message);
            }
        }

        /// <summary>
        /// Export reads the logs again using the current type and count, so the file can differ
        /// from what is displayed if the logs changed in between.
        /// </summary>
        private void ToolExport_Click(object? sender, EventArgs e)
        {
            // An empty result stops the export before any dialog opens.
            var logs = GetLogs();
            if (logs.Count == 0)
            {
                DialogHelper.ShowWarning("داده‌ای برای برون‌داد وجود ندارد.");
                return;
            }

            // The suggested name joins the combo's display text, with spaces turned into
            // underscores, and the current local time. For example, "خطاهای مرگبار" becomes
            // "LogExport_خطاهای_مرگبار_<yyyyMMdd_HHmmss>.xls".
            using var sfd = new SaveFileDialog
            {
                Filter = "Excel Files (*.xls)|*.xls|Text Files (*.txt)|*.txt",
                FileName = $"LogExport_{toolLogLevel.Text.Replace(" ", "_")}_{DateTime.Now:yyyyMMdd_HHmmss}.xls",
                Title = "ذخیره فایل اکسل"
            };

            if (sfd.ShowDialog(this) != DialogResult.OK) return;

            try
            {
                // Only the chosen extension decides the format. ".xls" gets the same HTML table
                // markup as the viewer, written as UTF-8 text. Any other extension gets the raw
                // entries separated by one blank line.
                if (Path.GetExtension(sfd.FileName).Equals(".xls", StringComparison.OrdinalIgnoreCase))
                {
                    var html = GenerateExcelHtml(logs);
                    File.WriteAllText(sfd.FileName, html, System.Text.Encoding.UTF8);
                }
                else
                {
                    File.WriteAllText(sfd.FileName, string.Join(Environment.NewLine + Environment.NewLine, logs), System.Text.Encoding.UTF8);
                }
                DialogHelper.ShowSuccess($"فایل با موفقیت در مسیر زیر ذخیره شد:\n{sfd.FileName}");
            }
            catch (Exception ex)
            {
                AppLogger.LogError(ex);
                DialogHelper.ShowError("خطا در ذخیره فایل: " + ex.Message);
            }
        }

        /// <summary>
        /// Bound to the exit button on the right side of the toolbar.
        /// </summary>
        private void ToolStripButton4_Click(object? sender, EventArgs e) => Close();

        /// <summary>
        /// Null or empty input gives an empty string. The Kaf swap and the trim run before
        /// escaping, so a tab is replaced with a space only inside the text. For example, "
        /// a&lt;b\tc " becomes "a&amp;lt;b c". Single quotes are left as they are.
        /// </summary>
        private static string EscapeHtml(string? text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            // Replace Arabic Kaf with Persian Ke
            text = text.Replace("ك", "ک").Trim();
            return text.Replace("&", "&amp;")
                       .Replace("<", "&lt;")
                       .Replace(">", "&gt;")
                       .Replace("\"", "&quot;")
                       .Replace("\t", " ");
        }

        /// <summary>
        /// Builds one three-column table: a title row, a summary row, one row per entry and a
        /// footer. The same markup is used both for display and for the .xls export.
        /// </summary>
        private string GenerateExcelHtml(List<string> logs)
        {
            var html = new System.Text.StringBuilder();
            
            // With no selection, the header styling falls back to the Error colors and titles.
            Belvivex.App.Utilities.Logger.AppLogger.LogLevel selectedLevel = (toolLogLevel.SelectedItem as LogTypeComboItem)?.LogType ?? Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Error;
            (string colorHex, string title, string levelName) = selectedLevel switch
            {
                Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Error => ("#b30000", "لاگ خطاها", "خطاها"),
                Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Fatal => ("#990000", "لاگ خطای مرگبار رخ داده شده", "خطاهای مرگبار"),
                Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Warning => ("#cc7a00", "لاگ هشدارهای سیستمی", "هشدارها"),
                Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Info => ("#0073cc", "لاگ اطلاعات", "اطلاعات"),
                Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Debug => ("#6600cc", "لاگ دیباگ و عیب‌یابی", "دیباگ"),
                Belvivex.App.Utilities.Logger.AppLogger.LogLevel.Operation => ("#008a5e", "لاگ عملیاتی انجام شده", "عملیات"),
                Belvivex.App.Utilities.Logger.AppLogger.LogLevel.TaxInquiry => ("#005080", "لاگ استعلام مالیاتی", "استعلام عملیاتی"),
                _ => ("#556b2f", "لاگ گزارش‌شده سیستمی", "گزارش نشده")
            };

            // Excel-friendly flat HTML table
            html.AppendLine($"<table border='1' cellpadding='6' cellspacing='0' style='border-collapse: collapse; direction: rtl; border-color: {colorHex};'>");
            html.AppendLine($"  <tr><th colspan='3' align='right' style='background-color: {colorHex}; color: white; font-size: 16pt;'>لاگ برنامه</th></tr>");
            // The report time is taken when the table is built, so the export shows its own time,
            // not the time of the view.
            string nowPersian = DateTimeHelper.ToPersianDateTime(DateTime.Now);
            // The count here includes single-line entries, not just the numbered records.
            html.AppendLine($"  <tr><td colspan='3' align='right' style='background-color: #f0f8ff; font-weight: bold; font-size: 11pt;'>تاریخ گزارش: {title} - {levelName} - تعداد موارد: {logs.Count} - زمان صدور: {nowPersian}</td></tr>");
            
            // With no entries, a single gray placeholder row stands in for the body, and the
            // header and footer still show a count of 0.
            if (logs.Count == 0)
            {
                html.AppendLine($"  <tr><td colspan='3' align='center' style='color: gray;'>هیچ گزارشی یافت نشد.</td></tr>");
            }
            else
            {
                int i = 0;
                foreach (var log in logs)
                {
                    (string type, string content) = ParseLogEntry(log);
                    
                    // An entry whose content has no line feed becomes one bold full-width row and
                    // takes no record number. A headerless entry keeps its raw text, so one broken
                    // only by carriage returns also lands here.
                    if (!content.Contains('\n'))
                    {
                        // The whole original entry is escaped here, not the parsed content.
                        string escapedLog = EscapeHtml(log);
                        html.AppendLine($"  <tr><td colspan='3' align='right' style='font-size: 10pt;'><b>{escapedLog}</b></td></tr>");
                        continue;
                    }

                    // The type column gets the title built by ParseLogEntry, escaped the same way
                    // as the content.
                    string typeDisplay = EscapeHtml(type);
                    string escapedContent = EscapeHtml(content);
                    // Numbering starts at 0 and counts only multi-line entries. For entries
                    // [single, multi, multi] the records are 0 and 1.
                    string numStr = $"رکورد {i++}";
                    
                    html.AppendLine($"  <tr>");
                    html.AppendLine($"    <td align='center' title='{numStr}' style='background-color: #6c7a89; color: white; width: 50px; font-weight: bold;'>{numStr}</td>");
                    html.AppendLine($"    <td width='120' align='center' style='background-color: #f9f5f0; font-weight: bold; color: #3a2f26; font-size: 9pt;'>{typeDisplay}</td>");
                    // The content cell is left-to-right and uses pre-wrap inside the right-to-left
                    // table, so stack traces keep their line breaks and indentation.
                    html.AppendLine($"    <td align='left' style='direction: ltr; white-space: pre-wrap; font-family: Consolas, Courier New, monospace; font-size: 8.5pt;'>{escapedContent}</td>");
                    html.AppendLine($"  </tr>");
                }
            }
            
            // The footer repeats logs.Count, which counts every entry, whether numbered or not.
            html.AppendLine($"  <tr><td colspan='3' align='center' style='background-color: #f0f0f0; font-size: 9pt;'>گزارش تولید شده از سیستم کاربران آلفا - مجموع ستون‌های صادر شده: {logs.Count}</td></tr>");
            html.AppendLine($"</table>");
            
            return html.ToString();
        }

        /// <summary>
        /// Returns a pair (title, body). GenerateExcelHtml uses the body's line feeds to choose
        /// between a full row and a single bold row.
        /// </summary>
        private static (string type, string content) ParseLogEntry(string log)
        {
            // Blank input gives an empty body. GenerateExcelHtml then shows it as one bold row,
            // and EscapeHtml turns that row into empty text.
            if (string.IsNullOrWhiteSpace(log))
                return ("-", string.Empty);

            // "\r\n" is replaced before a lone "\r", so each Windows line break becomes one '\n',
            // not two.
            string normalized = log.Replace("\r\n", "\n").Replace("\r", "\n");
            string[] lines = normalized.Split('\n');
            
            // پیدا کردن اولین خطی که تایم‌استمپ دارد (مثلا 2026-...)
            var headerLine = lines.FirstOrDefault(l => l.TrimStart().StartsWith("20") && l.Contains(" - "));
            // The header match is purely textual: the first line that starts with "20" after
            // leading spaces and contains " - " is taken as the header.
            if (headerLine == null)
            {
                // With no header, the type column shows the first non-blank line, trimmed and cut
                // to 120 characters plus "...". The content is returned unnormalized.
                return (Truncate(lines.FirstOrDefault(l => !string.IsNullOrWhiteSpace(l))?.Trim() ?? "-", 120), log);
            }

            string line = headerLine.Trim();
            // The type is the text after the last " - ". For "2025-01-02 10:00 [Shop] Saved -
            // ERROR" the type is "ERROR" and appPart is "Shop".
            int typeDividerIndex = line.LastIndexOf(" - ", StringComparison.Ordinal);
            // The header is known to contain " - ", but trimming can cut off one that ends the
            // line. For "2025-01-02 x - " no divider remains, so the fallback type text is used.
            string headerType = typeDividerIndex >= 0 ? line.Substring(typeDividerIndex + 3).Trim() : "لاگ گزارش‌شده";
            string appPart = string.Empty;

            int s1 = line.IndexOf('[');
            int s2 = line.IndexOf(']', s1 + 1);
            // Requiring s1 >= 0 matters because a missing '[' makes the ']' search start at 0.
            if (s1 >= 0 && s2 > s1)
            {
                appPart = line.Substring(s1 + 1, s2 - s1 - 1).Trim();
            }

            // The detail is taken from the untrimmed header line and all lines, using the header
            // type before upper-casing.
            string detail = ExtractRecordDetail(lines, headerLine, headerType);
            
            // Types are matched exactly after upper-casing. TaxInquiry is matched as a substring,
            // ignoring case.
            string detailedHeaderType = headerType.ToUpperInvariant() switch
            {
                "OPERATION" => "لاگ عملیاتی انجام شده",
                "ERROR" => "لاگ خطای رخ داده شده",
                "FATAL" => "لاگ خطای مرگبار رخ داده شده",
                "INFO" => "لاگ اطلاعات",
                "DEBUG" => "لاگ دیباگ و عیب‌یابی",
                "WARNING" => "لاگ هشدارهای سیستمی",
                "SERVERLISTENER" => "لاگ گوش‌دهنده شبکه",
                "UNKNOWN" => "لاگ نامشخص سیستمی",
                _ when headerType.Contains("TaxInquiry", StringComparison.OrdinalIgnoreCase) => "لاگ استعلام مالیاتی",
                _ => "لاگ گزارش‌شده سیستمی"
            };

            // An entry with no bracketed part leaves a double space between the separators. For
            // "2025-01-02 10:00 [Shop] Saved - ERROR" followed by "Context: Save invoice", the
            // title is the Error label, then "Shop", then "ERROR", with " | Save invoice" added at
            // the end.
            string title = $"{detailedHeaderType} - {appPart} - {headerType}";
            if (!string.IsNullOrWhiteSpace(detail))
            {
                // Detail is capped at 100 characters, so the title can grow by up to 103
                // characters plus the separator.
                title += " | " + Truncate(detail, 100);
            }

            // Multi-line content is returned with line breaks unified to '\n' and outer whitespace
            // trimmed.
            return (title, normalized.Trim());
        }

        /// <summary>
        /// Returns an empty string when no rule applies; ParseLogEntry then leaves the title
        /// without a detail part.
        /// </summary>
        private static string ExtractRecordDetail(string[] lines, string headerLine, string headerType)
        {
            string upType = headerType.ToUpperInvariant();
            // For error-like types, the detail is whatever follows the first colon of the first
            // "Context:" line. If there is no such line, the checks below still run.
            if (upType == "ERROR" || upType == "FATAL" || upType == "UNKNOWN")
            {
                // The first colon of the found line is the one after "Context", because the
                // trimmed line starts with that word. For "  Context: Save: draft" the detail is
                // "Save: draft".
                var contextLine = lines.FirstOrDefault(l => l.TrimStart().StartsWith("Context:", StringComparison.OrdinalIgnoreCase));
                if (contextLine != null)
                {
                    return contextLine.Substring(contextLine.IndexOf(':') + 1).Trim();
                }
            }

            // upType is already upper case, so only the case-insensitive comparison lets it match
            // "TaxInquiry".
            if (upType.Contains("TaxInquiry", StringComparison.OrdinalIgnoreCase))
            {
                // IndexOf finds the first equal line, which is the header itself, because the
                // header was chosen as the first match. The detail is the first later non-blank
                // line that is neither a dash separator nor a bracketed line.
                int idx = Array.IndexOf(lines, headerLine);
                return lines.Skip(idx + 1)
                            .Select(l => l.Trim())
                            .FirstOrDefault(l => !string.IsNullOrWhiteSpace(l) && !l.StartsWith("-------------------------------") && !l.StartsWith("["))
                            ?? string.Empty;
            }
            
            // Uses the same rule as TaxInquiry: the first later line that is not blank, not a dash
            // separator and not bracketed.
            if (upType == "SERVERLISTENER")
            {
                int idx = Array.IndexOf(lines, headerLine);
                return lines.Skip(idx + 1)
                            .Select(l => l.Trim())
                            .FirstOrDefault(l => !string.IsNullOrWhiteSpace(l) && !l.StartsWith("-------------------------------") && !l.StartsWith("["))
                            ?? string.Empty;
            }

            // This is reached by any type not handled above, including ERROR, FATAL or UNKNOWN
            // entries that have no Context line.
            int pIndex = headerLine.IndexOf(", Path: ", StringComparison.Ordinal);
            int pDividerIndex = headerLine.LastIndexOf(" - ", StringComparison.Ordinal);
            
            // Path detail counts only when ", Path: " appears after the last " - ". Skipping two
            // characters drops the ", " prefix, so "... - Save, Path: Reports/Q1" yields "Path:
            // Reports/Q1".
            if (pIndex >= 0 && pIndex > pDividerIndex)
            {
                return headerLine.Substring(pIndex + 2).Trim();
            }
            
            return string.Empty;
        }

        /// <summary>
        /// For example, Truncate("abcdef", 4) returns "abcd...", and a 4-character input comes back
        /// unchanged.
        /// </summary>
        private static string Truncate(string text, int maxLength)
        {
            // Null or empty input is returned unchanged. A cut result is maxLength + 3 characters
            // long.
            if (string.IsNullOrEmpty(text)) return text;
            if (text.Length > maxLength)
            {
                return text.Substring(0, maxLength) + "...";
            }
            return text;
        }

        /// <summary>
        /// Disposes the designer container, if one was created, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion

        #endregion

        #region Private Nested Classes

        /// <summary>
        /// Pairs a logger level with its display text. GetLogs, GenerateExcelHtml and the clear
        /// handler read LogType back from SelectedItem by pattern matching.
        /// </summary>
        private sealed record LogTypeComboItem(AppLogger.LogLevel LogType, string DisplayText)
        {
            /// <summary>
            /// The combo box and message prompts both show this text instead of the record's
            /// generated member dump.
            /// </summary>
            public override string ToString()
            {
                return DisplayText;
            }
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Designer layout. It attaches the combo handler that SetupLogLevelComboItems detaches and
        /// then reattaches. It also wires toolClear to clearing all logs and toolStripButton3 to
        /// clearing the current level. The browser is anchored on all four sides so it resizes with
        /// the form, and script errors are suppressed.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolLogType = new System.Windows.Forms.ToolStripLabel();
            this.toolLogLevel = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolCountTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolExport = new System.Windows.Forms.ToolStripButton();
            this.toolClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolCountLabel = new System.Windows.Forms.ToolStripLabel();
            this.webBrowserMain = new System.Windows.Forms.WebBrowser();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolStrip1.Font = new System.Drawing.Font("Vazirmatn", 9.2F);
            this.toolStrip1.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolLogType,
            this.toolLogLevel,
            this.toolStripLabel3,
            this.toolCountTextBox,
            this.toolExport,
            this.toolClear,
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolCountLabel});
            this.toolStrip1.Location = new System.Drawing.Point(4, 4);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.toolStrip1.Size = new System.Drawing.Size(992, 34);
            this.toolStrip1.TabIndex = 1;
            // 
            // toolLogType
            // 
            this.toolLogType.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolLogType.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolLogType.Margin = new System.Windows.Forms.Padding(0, 0, 16, 0);
            this.toolLogType.Name = "toolLogType";
            this.toolLogType.Size = new System.Drawing.Size(87, 30);
            this.toolLogType.Text = "لیست خطاها";
            // 
            // toolLogLevel
            // 
            this.toolLogLevel.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolLogLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.toolLogLevel.Font = new System.Drawing.Font("Vazirmatn", 9.2F);
            this.toolLogLevel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolLogLevel.Margin = new System.Windows.Forms.Padding(0);
            this.toolLogLevel.Name = "toolLogLevel";
            this.toolLogLevel.Size = new System.Drawing.Size(170, 30);
            this.toolLogLevel.SelectedIndexChanged += new System.EventHandler(this.toolLogLevel_SelectedIndexChanged);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolStripLabel3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripLabel3.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(58, 30);
            this.toolStripLabel3.Text = "تعداد نمایش:";
            // 
            // toolCountTextBox
            // 
            this.toolCountTextBox.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.toolCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolCountTextBox.Font = new System.Drawing.Font("Vazirmatn", 9.2F);
            this.toolCountTextBox.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolCountTextBox.Name = "toolCountTextBox";
            this.toolCountTextBox.Size = new System.Drawing.Size(70, 30);
            this.toolCountTextBox.Text = "100";
            this.toolCountTextBox.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolCountTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolCountTextBox_KeyPress);
            this.toolCountTextBox.Leave += new System.EventHandler(this.toolCountTextBox_Leave);
            // 
            // toolExport
            // 
            this.toolExport.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolExport.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolExport.Image = Belvivex.App.Properties.Resources.Save24x24;
            this.toolExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolExport.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.toolExport.Name = "toolExport";
            this.toolExport.Size = new System.Drawing.Size(148, 30);
            this.toolExport.Text = "ذخیره‌سازی در اکسل";
            this.toolExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolExport.ToolTipText = "ذخیره داده‌های لاگ در یک فایل متنی";
            this.toolExport.Click += new System.EventHandler(this.ToolExport_Click);
            // 
            // toolClear
            // 
            this.toolClear.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolClear.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolClear.Image = Belvivex.App.Properties.Resources.Del24x24;
            this.toolClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolClear.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.toolClear.Name = "toolClear";
            this.toolClear.Size = new System.Drawing.Size(146, 30);
            this.toolClear.Text = "پاکسازی لاگ‌ها";
            this.toolClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolClear.ToolTipText = "حذف لاگ تب فعال";
            this.toolClear.Click += new System.EventHandler(this.toolClear_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolStripButton3.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripButton3.Image = Belvivex.App.Properties.Resources.Del24x24;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(123, 30);
            this.toolStripButton3.Text = "حذف لاگ فعلی";
            this.toolStripButton3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolStripButton3.ToolTipText = "حذف لاگ تب فعال";
            this.toolStripButton3.Click += new System.EventHandler(this.toolClearCurrent_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton4.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolStripButton4.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolStripButton4.Image = Belvivex.App.Properties.Resources.Exit24x24;
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(24, 30);
            this.toolStripButton4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolStripButton4.ToolTipText = "بستن فرم";
            this.toolStripButton4.Click += new System.EventHandler(this.ToolStripButton4_Click);
            // 
            // toolCountLabel
            // 
            this.toolCountLabel.BackColor = System.Drawing.Color.FromArgb(168, 203, 216);
            this.toolCountLabel.ForeColor = System.Drawing.Color.FromArgb(26, 46, 53);
            this.toolCountLabel.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.toolCountLabel.Name = "toolCountLabel";
            this.toolCountLabel.Size = new System.Drawing.Size(13, 30);
            this.toolCountLabel.Text = "/";
            // 
            // webBrowserMain
            // 
            this.webBrowserMain.AllowWebBrowserDrop = false;
            this.webBrowserMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webBrowserMain.Location = new System.Drawing.Point(4, 41);
            this.webBrowserMain.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserMain.Name = "webBrowserMain";
            this.webBrowserMain.ScriptErrorsSuppressed = true;
            this.webBrowserMain.Size = new System.Drawing.Size(992, 541);
            this.webBrowserMain.TabIndex = 3;
            // 
            // FrmLogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Font = new System.Drawing.Font("Vazirmatn", 9.75F);
            this.ClientSize = new System.Drawing.Size(1000, 588);
            this.Controls.Add(this.webBrowserMain);
            this.Controls.Add(this.toolStrip1);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumFormSize = new System.Drawing.Size(800, 500);
            this.MinimumSize = new System.Drawing.Size(800, 500);
            this.Name = "FrmLogViewer";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Text = "نمایش گزارشات سیستم (لاگ‌ها)";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
    #endregion
}
