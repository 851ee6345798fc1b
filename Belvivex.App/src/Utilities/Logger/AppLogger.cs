using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Belvivex.App.Dtos;
using ela;

namespace Belvivex.App.Utilities.Logger
{
    /// <summary>
    /// کلاس مدیریت log های سیستم — نوشتن از طریق صف و Thread جداگانه
    /// </summary>
    public static class AppLogger
    {
        #region Fields

        private static readonly string LogDirectory;
        private static readonly string FatalErrorFile;
        private static readonly string ErrorFile;
        private static readonly string InfoFile;
        private static readonly string WarningFile;
        private static readonly string DebugFile;
        private static readonly string OperationFile;
        private static readonly string TaxInquiryFile;
        /// <summary>
        /// 5 * 1024 * 1024 = 5,242,880 bytes.
        /// </summary>
        private const long MaxFileSize = 5 * 1024 * 1024;
        private const double TrimPercentage = 0.5;

        // صف پیام‌ها برای نوشتن در Thread جداگانه
        private static readonly BlockingCollection<LogEntry> LogQueue;
        private static readonly Thread WorkerThread;
        private static readonly CancellationTokenSource CancellationTokenSource;
        private static bool IsInitialized;

        // شمارنده‌های سبک و بدون قفل برای آمار داخلی
        private static int PendingLogs;
        /// <summary>
        /// Holds 0 or 1 and is accessed only through Interlocked or Volatile.
        /// </summary>
        private static int ShutdownFlag;
        /// <summary>
        /// Changed only on the worker thread, so the unsynchronized ++ has no competing writer.
        /// </summary>
        private static int InitialCleanupCounter;

        #endregion

        #region Static Constructor

        static AppLogger()
        {
            LogDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ela.jfo.DY(), ela.jfo.da());
            FatalErrorFile = Path.Combine(LogDirectory, ela.jfo.dB());
            ErrorFile = Path.Combine(LogDirectory, ela.jfo.db());
            WarningFile = Path.Combine(LogDirectory, ela.jfo.dC());
            InfoFile = Path.Combine(LogDirectory, ela.jfo.dc());
            DebugFile = Path.Combine(LogDirectory, ela.jfo.dD());
            OperationFile = Path.Combine(LogDirectory, ela.jfo.dd());
            TaxInquiryFile = Path.Combine(LogDirectory, ela.jfo.dE());

            // مقداردهی اولیه صف و Worker Thread
            LogQueue = new BlockingCollection<LogEntry>(
                new ConcurrentQueue<LogEntry>()
            );
            CancellationTokenSource = new CancellationTokenSource();
            InitialCleanupCounter = 0;

            try
            {
                // If this throws, WorkerThread stays null and the catch only prints the message,
                // leaving the logger in direct-write mode.
                Directory.CreateDirectory(LogDirectory);

                // 2. راه‌اندازی Worker Thread
                WorkerThread = new Thread(ProcessLogQueue)
                {
                    IsBackground = true,
                    Name = ela.jfo.de(),
                    Priority = ThreadPriority.BelowNormal // اولویت پایین‌تر تا روی UI تأثیر نگذارد
                };
                // The thread starts before IsInitialized is set, so no entry is queued while no
                // consumer is running.
                WorkerThread.Start();
                IsInitialized = true;
                // Registered only when startup succeeds. On failure, IsInitialized stays false and
                // every entry goes through the direct-write path.
                AppDomain.CurrentDomain.ProcessExit += (_, __) => AppLoggerCleanup();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.dF() + ex.Message);
            }
        }

        #endregion

        #region Worker Thread - پردازش صف پیام‌ها

        /// <summary>
        /// پردازش پیام‌های موجود در صف به‌صورت مداوم در یک Thread جداگانه
        /// </summary>
        private static void ProcessLogQueue()
        {
            try
            {
                // The loop ends normally once CompleteAdding has been called and the queue is
                // empty, and throws OperationCanceledException when the token is cancelled.
                foreach (var logEntry in LogQueue.GetConsumingEnumerable(CancellationTokenSource.Token))
                {
                    // The count goes up only after the entry has left the queue, so
                    // DrainQueueSync, which waits for an empty queue and a zero count, still sees
                    // this entry as unfinished while it is being written. The finally block below
                    // returns the count to zero even when the write throws.
                    Interlocked.Increment(ref PendingLogs);
                    try
                    {
                        WriteLogToFile(logEntry);
                    }
                    catch (Exception ex)
                    {
                        // A failed write loses only this entry; the loop keeps consuming.
                        Console.WriteLine(ela.jfo.df() + ex.Message);
                    }
                    finally
                    {
                        Interlocked.Decrement(ref PendingLogs);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // پایان برنامه
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.dG() + ex.Message);
            }
        }

        /// <summary>
        /// نوشتن log در فایل — پشتیبانی از کوتاه‌سازی فایل‌های بزرگ
        /// </summary>
        private static void WriteLogToFile(LogEntry logEntry)
        {
            // This recreates the folder if it was deleted while the app is running. When the
            // folder exists it does nothing.
            Directory.CreateDirectory(LogDirectory);

            // کارایی: در هر 20 نوشتن یک بار بررسی حجم فایل (به‌جز خطای فاتال)
            if (++InitialCleanupCounter % 20 == 0)
            {
                // The counter is shared by every log kind, so the size check runs on every 20th
                // write overall, and it checks whichever file that 20th entry targets. A file that
                // is seldom written can grow past the limit between checks. The fatal file is
                // never trimmed.
                if (logEntry.FilePath != FatalErrorFile)
                {
                    TrimLogFile(logEntry.FilePath);
                }
            }

            // The append comes after the trim, so the new entry always ends up in the shortened
            // file.
            File.AppendAllText(logEntry.FilePath, logEntry.Content, Encoding.UTF8);
        }

        /// <summary>
        /// محتواها را به فایل اضافه می‌کند — اگر worker thread متوقف شده، مستقیماً نوشته می‌شود.
        /// </summary>
        private static void EnqueueSafe(string filePath, string content)
        {
            // Before initialization or after shutdown there is no consumer, so the entry is
            // appended on the caller's thread and any failure is swallowed.
            if (!IsInitialized || Volatile.Read(ref ShutdownFlag) == 1)
            {
                try { File.AppendAllText(filePath, content, Encoding.UTF8); } catch { }
                return;
            }

            try
            {
                // After CompleteAdding, Add throws InvalidOperationException, which is caught
                // below. A cancelled token raises OperationCanceledException instead, which the
                // last catch only prints, so that entry is not written.
                LogQueue.Add(new LogEntry(filePath, content), CancellationTokenSource.Token);
            }
            catch (InvalidOperationException)
            {
                // صف بسته شده (CompleteAdding) — fallback همزمان
                try { File.AppendAllText(filePath, content, Encoding.UTF8); } catch { }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.dg() + ex.Message);
            }
        }

        /// <summary>
        /// فایل لاگ را در صورت رسیدن به حجم بیشینه کوتاه می‌کند (نگه‌داشتن بخش پایانی).
        /// </summary>
        private static void TrimLogFile(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                    return;

                var fileInfo = new FileInfo(filePath);
                if (fileInfo.Length <= MaxFileSize)
                    return;

                // فایل‌های ساختاری (خطا و استعلام مالیاتی): نگه‌داشتن بخش‌های پایانی
                if (filePath == ErrorFile || filePath == TaxInquiryFile)
                {
                    TrimStructuredFile(filePath);
                }
                else // برای فایل‌های عمومی Info/Warning/Debug/Operation: نگه‌داشتن خطوط پایانی
                {
                    TrimLinesTail(filePath);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.dH() + ex.Message);
            }
        }

        /// <summary>
        /// کوتاه‌کردن فایل ساختاری‌شده (Error/TaxInquiry) با حفظ هدر و نگه‌داشتن بخش آخر.
        /// </summary>
        private static void TrimStructuredFile(string filePath)
        {
            // خواندن تمام متن
            var content = File.ReadAllText(filePath);
            if (string.IsNullOrWhiteSpace(content))
                return;

            // جداسازی بخش هدر (بخش اول) و بخش‌های لاگ
            var parts = content.Split(new[] { ela.jfo.dh() }, StringSplitOptions.None);
            // parts[0] is whatever precedes the first separator and is kept as the header. Split
            // with None always yields at least one element.
            var header = parts.Length > 0 ? parts[0] : ela.jfo.Y();
            // Trailing whitespace is trimmed here because the rebuild below adds one NewLine after
            // each section. Empty sections are dropped.
            var logSections = parts.Skip(1)
                .Select(s => s.TrimEnd())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .ToList();

            // A file holding only a header has nothing to drop and is left unchanged.
            if (logSections.Count == 0)
                return;

            // نگاهداری تنها بخش پایانی
            var keepCount = (int)(logSections.Count * TrimPercentage);
            if (keepCount < 1) keepCount = 1;
            var newLogs = logSections.Skip(logSections.Count - keepCount).ToList();

            // بازسازی محتوا و ذخیره امن
            var sb = new StringBuilder();
            // Each kept section gets its separator back in front of it, so GetStructuredEntries
            // can split the rewritten file the same way.
            if (!string.IsNullOrWhiteSpace(header))
                sb.Append(header.TrimEnd()).Append(Environment.NewLine);
            foreach (var log in newLogs)
                sb.Append(ela.jfo.dh()).Append(log).Append(Environment.NewLine);

            SaveFileSafely(filePath, sb.ToString());
        }

        /// <summary>
        /// کوتاه‌کردن فایل‌های عمومی (خطی) با نگه‌داشتن بخش آخر.
        /// </summary>
        private static void TrimLinesTail(string filePath)
        {
            var allLines = File.ReadAllLines(filePath);
            if (allLines.Length == 0)
                return;

            // Example: 1001 lines keep 500, the last 500. The 5,242,880-byte limit is checked by
            // size, but the cut is made by line count.
            var keepCount = (int)(allLines.Length * TrimPercentage);
            if (keepCount < 1) keepCount = 1;
            var newLines = allLines.Skip(allLines.Length - keepCount);

            SaveFileSafely(filePath, newLines);
        }

        /// <summary>
        /// ذخیره‌سازی امن فایل با استفاده از فایل موقت و File.Replace (if available)
        /// </summary>
        private static void SaveFileSafely(string filePath, IEnumerable<string> lines)
        {
            // The temp file sits next to the target, so File.Replace or File.Move stays on the
            // same volume.
            var tempFile = filePath + ela.jfo.Dx();

            try
            {
                // نوشتن در فایل موقت
                File.WriteAllLines(tempFile, lines, Encoding.UTF8);

                // 2. جایگزینی اتمیک: File.Replace همیشه قابل استفاده است اگر فایل مقصد موجود باشد. در غیر این صورت Move می‌کنیم.
                if (File.Exists(filePath))
                {
                    // File.Replace needs an existing destination, hence the Move branch. The null
                    // argument means no backup copy is kept.
                    File.Replace(tempFile, filePath, null);
                }
                else
                {
                    File.Move(tempFile, filePath);
                }
            }
            catch
            {
                // در صورت خطا، فایل موقت را حذف کن
                try { File.Delete(tempFile); } catch { }
                // The exception is rethrown after removing the temp file, so TrimLogFile reports
                // it on the console.
                throw;
            }
        }

        /// <summary>
        /// ذخیره‌سازی امن فایل متنی با استفاده از فایل موقت و File.Replace
        /// </summary>
        private static void SaveFileSafely(string filePath, string content)
        {
            var tempFile = filePath + ela.jfo.Dx();

            try
            {
                File.WriteAllText(tempFile, content, Encoding.UTF8);

                if (File.Exists(filePath))
                {
                    File.Replace(tempFile, filePath, null);
                }
                else
                {
                    File.Move(tempFile, filePath);
                }
            }
            catch
            {
                try { File.Delete(tempFile); } catch { }
                throw;
            }
        }

        #endregion

        #region Fatal Error

        /// <summary>
        /// The order matters. CompleteAdding comes first, so a concurrent Add throws
        /// InvalidOperationException and EnqueueSafe writes that entry directly. Only then is
        /// ShutdownFlag set, so later callers skip the queue entirely. The worker gets 2 s to
        /// drain, then is cancelled and given 1 s more.
        /// </summary>
        private static void AppLoggerCleanup()
        {
            // IsInitialized از داخل static constructor در تنها Thread مقدار می‌گیرد؛
            // بنابراین خواندن از thread دیگر امن است.
            try
            {
                // WorkerThread stays null when the static constructor failed before creating it.
                // The flag is still set so that callers write directly.
                if (!IsInitialized || WorkerThread == null)
                {
                    // کارگر مقداردهی نشده — هیچ عملیاتی نیاز نیست
                    Interlocked.Exchange(ref ShutdownFlag, 1);
                    return;
                }

                // این خط تغییر وضعیت را علامت می‌زند — EnqueueSafe از این لحظه به‌طور همزمان نوشتن مستقیم انجام می‌دهد.
                LogQueue.CompleteAdding();
                // From here on, EnqueueSafe writes on the caller's thread instead of queueing.
                Interlocked.Exchange(ref ShutdownFlag, 1);

                // صبر کوتاه تا worker thread آخرين پيام‌ها را نوشته و پايان یابد.
                WorkerThread.Join(TimeSpan.FromSeconds(2));

                // اگر هنوز زنده بود، با Cancellation قطع کن تا قفلی نماند.
                if (WorkerThread.IsAlive)
                {
                    // Cancelling stops the consuming loop, so any entries still queued at this
                    // point are not written.
                    CancellationTokenSource.Cancel();
                    WorkerThread.Join(TimeSpan.FromSeconds(1));
                }
            }
            catch
            {
                Interlocked.Exchange(ref ShutdownFlag, 1);
            }
        }

        /// <summary>
        /// ثبت خطای فاتال (Critical error) با پیام
        /// </summary>
        /// <param name="message">پیام خطای فاتال</param>
        public static void LogFatal(string message)
        {
            // The wrapper exception is never thrown, so it carries no stack trace, Source or
            // TargetSite.
            LogFatal(new Exception(message), message);
        }

        /// <summary>
        /// ثبت خطای فاتال (Critical error) با exception
        /// </summary>
        public static void LogFatal(Exception? ex, string? customMessage = null)
        {
            // A null exception is dropped silently.
            if (ex == null)
                return;

            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());
                var stackLines = GetFormattedStackTrace(ex);
                
                var logContent = ela.jfo.di() + persianDate + ela.jfo.dJ() + time +
                                 ela.jfo.dj() + ex.Message +
                                 ela.jfo.dK() + (string.IsNullOrWhiteSpace(customMessage) ? ela.jfo.Y() : ela.jfo.dk() + customMessage) +
                                 ela.jfo.dL() + ex.GetType().Name +
                                 ela.jfo.dl() + (ex.Source ?? ela.jfo.dM()) +
                                 ela.jfo.dm() + (ex.TargetSite?.Name ?? ela.jfo.dM()) +
                                 ela.jfo.dK() + (ex.InnerException != null ? ela.jfo.dN() + ex.InnerException.Message : ela.jfo.Y()) +
                                 ela.jfo.dn() + stackLines +
                                 ela.jfo.dO();
                EnqueueSafe(FatalErrorFile, logContent);
            }
            catch (Exception logEx)
            {
                Console.WriteLine(ela.jfo.@do() + logEx.Message);
            }
        }

        #endregion

        #region Error Logging

        /// <summary>
        /// ثبت خطا در log فایل Error
        /// </summary>
        public static void LogError(Exception? ex)
        {
            LogError(ex, null);
        }

        /// <summary>
        /// ثبت خطا با پیام اضافی
        /// </summary>
        public static void LogError(Exception? ex, string? customMessage)
        {
            if (ex == null)
                return;

            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());
                var stackLines = GetFormattedStackTrace(ex);
                
                var logContent = ela.jfo.di() + persianDate + ela.jfo.dJ() + time +
                                 ela.jfo.dP() + ex.Message +
                                 ela.jfo.dK() + (string.IsNullOrWhiteSpace(customMessage) ? ela.jfo.Y() : ela.jfo.dk() + customMessage) +
                                 ela.jfo.dL() + ex.GetType().Name +
                                 ela.jfo.dl() + (ex.Source ?? ela.jfo.dM()) +
                                 ela.jfo.dm() + (ex.TargetSite?.Name ?? ela.jfo.dM()) +
                                 ela.jfo.dK() + (ex.InnerException != null ? ela.jfo.dN() + ex.InnerException.Message : ela.jfo.Y()) +
                                 ela.jfo.dn() + stackLines +
                                 ela.jfo.dO();

                EnqueueSafe(ErrorFile, logContent);
            }
            catch (Exception logEx)
            {
                Console.WriteLine(ela.jfo.dp() + logEx.Message);
            }
        }

        /// <summary>
        /// ثبت خطا با پیام
        /// </summary>
        public static void LogError(string message)
        {
            LogError(new Exception(message), message);
        }

        /// <summary>
        /// ثبت خطا با پیام و exception
        /// </summary>
        public static void LogError(string message, Exception? innerException)
        {
            var exception = new Exception(message, innerException);
            LogError(exception, message);
        }

        /// <summary>
        /// ثبت خطا از یک Source خاص
        /// </summary>
        public static void LogError(string message, string source, Exception? ex = null)
        {
            var fullMessage = ela.jfo.dQ() + source + ela.jfo.dq() + message;
            if (ex != null)
            {
                LogError(ex, fullMessage);
            }
            else
            {
                LogError(fullMessage);
            }
        }
        
        /// <summary>
        /// ثبت پیام ساده در log فایل Error
        /// </summary>
        public static void LogSafe(string message)
        {
            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());
                var logContent = ela.jfo.dR() + persianDate + ela.jfo.dJ() + time + ela.jfo.dr() + message + ela.jfo.dK();
                EnqueueSafe(ErrorFile, logContent);
            }
            catch (Exception ex)
            {
                // در صورت خطا — فقط به Console ارجاع می‌دهیم
                Console.WriteLine(ela.jfo.dS() + ex.Message);
            }
        }

        #endregion

        #region Info Logging

        /// <summary>
        /// ثبت پیام اطلاعاتی
        /// </summary>
        public static void LogInfo(string message)
        {
            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());
                var logContent = ela.jfo.dQ() + persianDate + ela.jfo.dJ() + time + ela.jfo.ds() + message + Environment.NewLine;
                EnqueueSafe(InfoFile, logContent);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.dT() + ex.Message);
            }
        }

        /// <summary>
        /// ثبت پیام اطلاعاتی با فرمت
        /// </summary>
        public static void LogInfo(string format, params object[] args)
        {
            LogInfo(FormatString(format, args));
        }

        /// <summary>
        /// ثبت بلوک اطلاعاتی (مثل هدر جلسه) در یک ورودی ساختاری.
        /// </summary>
        public static void LogInfoBlock(string title, params string[] lines)
        {
            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());

                var sb = new StringBuilder();
                sb.AppendLine(ela.jfo.dh());
                sb.AppendLine($"{ela.jfo.dQ()} {persianDate} {ela.jfo.dJ()} {time}{ela.jfo.dt()}");
                sb.AppendLine(ela.jfo.dU());
                sb.AppendLine(title);
                foreach (var line in lines)
                {
                    if (!string.IsNullOrWhiteSpace(line))
                        sb.AppendLine(line);
                }
                sb.AppendLine();

                EnqueueSafe(InfoFile, sb.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.du() + ex.Message);
            }
        }

        #endregion

        #region Warning Logging

        /// <summary>
        /// ثبت پیام هشدار
        /// </summary>
        public static void LogWarning(string message)
        {
            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());
                var logContent = ela.jfo.dQ() + persianDate + ela.jfo.dJ() + time + ela.jfo.dV() + message + Environment.NewLine;
                EnqueueSafe(WarningFile, logContent);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.dv() + ex.Message);
            }
        }

        /// <summary>
        /// ثبت پیام هشدار با فرمت
        /// </summary>
        public static void LogWarning(string format, params object[] args)
        {
            LogWarning(FormatString(format, args));
        }

        #endregion

        #region Debug Logging

        /// <summary>
        /// ثبت پیام دیباگ
        /// </summary>
        public static void LogDebug(string message)
        {
            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                // The debug time uses its own format string, separate from the other kinds.
                var time = DateTime.Now.ToString(ela.jfo.dW());
                var logContent = ela.jfo.dQ() + persianDate + ela.jfo.dJ() + time + ela.jfo.dw() + message + Environment.NewLine;
                EnqueueSafe(DebugFile, logContent);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.dX() + ex.Message);
            }
        }

        /// <summary>
        /// ثبت پیام دیباگ با فرمت
        /// </summary>
        public static void LogDebug(string format, params object[] args)
        {
            LogDebug(FormatString(format, args));
        }

        #endregion

        #region Operation Logging

        /// <summary>
        /// ثبت عملیات کاربر
        /// </summary>
        public static void LogOperation(string operationName, string details = "")
        {
            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());
                
                // دریافت نام کاربر از Session
                var userName = Session.Current?.UserName ?? ela.jfo.dx();

                var logContent = ela.jfo.dQ() + persianDate + ela.jfo.dJ() + time + ela.jfo.dY() + 
                             userName + ela.jfo.dy() + operationName + ela.jfo.Z() +
                             (string.IsNullOrWhiteSpace(details) ? ela.jfo.Y() : ela.jfo.dZ() + details) + Environment.NewLine;
                EnqueueSafe(OperationFile, logContent);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.dz() + ex.Message);
            }
        }

        #endregion

        #region TaxInquiry Logging

        /// <summary>
        /// ثبت پیام استعلام از اداره مالیات
        /// </summary>
        public static void LogTaxInquiry(string content)
        {
            // Blank content writes nothing.
            if (string.IsNullOrWhiteSpace(content)) return;

            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());
                var logContent = ela.jfo.EA() + persianDate + ela.jfo.dJ() + time + ela.jfo.Ea() +
                                 content + ela.jfo.dK();
                EnqueueSafe(TaxInquiryFile, logContent);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.EB() + ex.Message);
            }
        }

        #endregion

        #region Special Logging

        /// <summary>
        /// ثبت exception همراه تمام جزئیات
        /// </summary>
        public static void LogExceptionDetail(Exception? ex, string customMessage = "")
        {
            if (ex == null)
                return;

            try
            {
                var persianDate = Helpers.DateTimeHelper.GetCurrentPersianDate();
                var time = DateTime.Now.ToString(ela.jfo.dI());
                
                // Unlike LogError, this writes the full unfiltered stack trace, the full type
                // names and the inner exception's stack, all to the error file.
                var logContent = ela.jfo.di() + persianDate + ela.jfo.dJ() + time + ela.jfo.Eb() +
                                 (string.IsNullOrWhiteSpace(customMessage) ? ela.jfo.Y() : ela.jfo.EC() + customMessage + ela.jfo.Ec()) + ela.jfo.dL() + ex.GetType().FullName + ela.jfo.ED() + ex.Message + ela.jfo.dl() +
                                 (ex.Source ?? ela.jfo.dM()) +
                                 ela.jfo.dm() + (ex.TargetSite?.Name ?? ela.jfo.dM()) +
                                 ela.jfo.dn() + (ex.StackTrace ?? ela.jfo.Ed()) +
                                 ela.jfo.EE() +
                                 (ex.InnerException != null ? ela.jfo.Ee() + ex.InnerException.GetType().FullName + ela.jfo.ED() + ex.InnerException.Message + ela.jfo.EF() + (ex.InnerException.StackTrace ?? ela.jfo.Ed()) : ela.jfo.Y()) +
                                 ela.jfo.dO();

                EnqueueSafe(ErrorFile, logContent);
            }
            catch (Exception ex2)
            {
                Console.WriteLine(ela.jfo.Ef() + ex2.Message);
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// سطوح log
        /// </summary>
        public enum LogLevel
        {
            Debug,
            Info,
            Warning,
            Error,
            Fatal,
            Operation,
            TaxInquiry
        }

        /// <summary>
        /// ارسال log بر اساس سطح
        /// </summary>
        public static void Log(LogLevel level, string message)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    LogDebug(message);
                    break;
                case LogLevel.Info:
                    LogInfo(message);
                    break;
                case LogLevel.Warning:
                    LogWarning(message);
                    break;
                case LogLevel.Error:
                    // Unlike LogError(string), this passes no custom message, so the text appears
                    // only as the exception message.
                    LogError(new Exception(message));
                    break;
                case LogLevel.Fatal:
                    LogFatal(message);
                    break;
                case LogLevel.Operation:
                    // The message becomes the operation name, with no details.
                    LogOperation(message);
                    break;
                case LogLevel.TaxInquiry:
                    LogTaxInquiry(message);
                    break;
            }
        }

        /// <summary>
        /// ارسال log بر اساس سطح با فرمت
        /// </summary>
        public static void Log(LogLevel level, string format, params object[] args)
        {
            Log(level, FormatString(format, args));
        }

        /// <summary>
        /// پاک‌کردن تمام فایل‌های لاگ
        /// </summary>
        public static void ClearAllLogs()
        {
            try
            {
                // Truncating rather than deleting keeps the files in place. Draining first stops
                // queued entries from landing after the wipe, but entries queued after the drain
                // are still appended.
                if (!Directory.Exists(LogDirectory))
                    return;

                // منتظر می‌ماندیم thread کارگر pending logs را بنویسد و سپس پاک می‌کنیم
                DrainQueueSync(TimeSpan.FromSeconds(2));

                // تمام فایل‌های log را خالی کن
                var files = Directory.GetFiles(LogDirectory, ela.jfo.EG());
                // Each file is cleared on its own, so one locked file does not stop the rest.
                foreach (var file in files)
                {
                    try
                    {
                        File.WriteAllText(file, string.Empty, Encoding.UTF8);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.Eg() + ex.Message);
            }
        }

        /// <summary>
        /// پاک‌کردن لاگ خاص (مثل Error یا TaxInquiry)
        /// </summary>
        public static void ClearSelectedLog(LogLevel level)
        {
            try
            {
                // An undefined enum value maps to null and nothing is cleared.
                string? filePath = level switch
                {
                    LogLevel.Debug => DebugFile,
                    LogLevel.Info => InfoFile,
                    LogLevel.Warning => WarningFile,
                    LogLevel.Error => ErrorFile,
                    LogLevel.Fatal => FatalErrorFile,
                    LogLevel.Operation => OperationFile,
                    LogLevel.TaxInquiry => TaxInquiryFile,
                    _ => null
                };

                // A missing file returns before any waiting.
                if (filePath == null || !File.Exists(filePath))
                    return;

                // منتظر اتمام pending logs می‌مانیم، سپس بدون باز نگه‌داشتن فایل پاک می‌کنیم
                DrainQueueSync(TimeSpan.FromSeconds(2));

                try
                {
                    // نوشتن با share default (بدون FileShare.None) تا هم‌زمانی worker همچنان کار کند
                    File.WriteAllText(filePath, string.Empty, Encoding.UTF8);
                }
                catch (IOException)
                {
                    // اگر فایل در حال استفاده بود، retry کوتاه
                    Thread.Sleep(100);
                    try
                    {
                        // A single retry after 100 ms. A second failure is only printed.
                        File.WriteAllText(filePath, string.Empty, Encoding.UTF8);
                    }
                    catch (Exception ex) { Console.WriteLine(ela.jfo.EH() + ex.Message); }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.Eh() + ex.Message);
            }
        }

        /// <summary>
        /// دریافت مسیر فایل‌های log
        /// </summary>
        public static string GetLogDirectory()
        {
            return LogDirectory;
        }

        /// <summary>
        /// باز کردن پوشه log در Windows Explorer
        /// </summary>
        public static void OpenLogFolder()
        {
            try
            {
                if (!Directory.Exists(LogDirectory))
                    Directory.CreateDirectory(LogDirectory);

                Process.Start(ela.jfo.EI(), LogDirectory);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.Ei() + ex.Message);
            }
        }

        /// <summary>
        /// دریافت آخرین N خطا
        /// </summary>
        public static List<string> GetRecentErrors(int count = 50)
        {
            return GetRecentFromFile(ErrorFile, new[] { ela.jfo.EJ(), ela.jfo.Ej() }, count);
        }

        /// <summary>
        /// دریافت آخرین N خطای فاتال
        /// </summary>
        public static List<string> GetRecentFatalErrors(int count = 50)
        {
            return GetRecentFromFile(FatalErrorFile, new[] { ela.jfo.EK() }, count);
        }

        /// <summary>
        /// دریافت آخرین N پیام اطلاعاتی
        /// </summary>
        public static List<string> GetRecentInfo(int count = 50)
        {
            return GetRecentFromFile(InfoFile, new[] { ela.jfo.Ek() }, count);
        }

        /// <summary>
        /// دریافت آخرین N هشدار
        /// </summary>
        public static List<string> GetRecentWarnings(int count = 50)
        {
            return GetRecentFromFile(WarningFile, new[] { ela.jfo.EL() }, count);
        }

        /// <summary>
        /// دریافت آخرین N استعلام از اداره مالیات
        /// </summary>
        public static List<string> GetRecentTaxInquiries(int count = 50)
        {
            return GetRecentFromFile(TaxInquiryFile, new[] { ela.jfo.El() }, count);
        }

        /// <summary>
        /// دریافت آخرین N عملیات
        /// </summary>
        public static List<string> GetRecentOperations(int count = 50)
        {
            return GetRecentFromFile(OperationFile, new[] { ela.jfo.EM() }, count);
        }

        /// <summary>
        /// دریافت آخرین N پیام دیباگ
        /// </summary>
        public static List<string> GetRecentDebug(int count = 50)
        {
            return GetRecentFromFile(DebugFile, new[] { ela.jfo.Em() }, count);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// دریافت آخر N خط از فایل، با در نظر گرفتن فرمت ساختاری برای خطاها
        /// </summary>
        private static List<string> GetRecentFromFile(string filePath, string[] markers, int count)
        {
            try
            {
                // The wait for pending writes happens only when the file exists, and is capped at
                // 200 ms.
                if (!File.Exists(filePath))
                    return new List<string>();

                // کمی صبر تا worker thread pending writes را کامل کند
                DrainQueueSync(TimeSpan.FromMilliseconds(200));
                var allText = File.ReadAllText(filePath);
                if (string.IsNullOrWhiteSpace(allText))
                    return new List<string>();

                // فرمت ساختاری: بخش‌های با هدر نماد
                if (filePath == ErrorFile || filePath == TaxInquiryFile || filePath == FatalErrorFile)
                {
                    return GetStructuredEntries(allText, markers, count);
                }
                else // فرمت خطی (Info/Warning/Debug/Operation)
                {
                    // Only lines containing one of the given markers are returned.
                    var lines = allText.Split(new[] { ela.jfo.dK(), ela.jfo.Ec() }, StringSplitOptions.RemoveEmptyEntries);
                    var matched = lines.Where(l => markers.Any(m => l.Contains(m, StringComparison.OrdinalIgnoreCase)));
                    // Matches come back newest first, and at least one is returned even when count
                    // is 0 or negative. Example: 120 matches with count 50 return matches 120 down
                    // to 71.
                    return matched.TakeLast(Math.Max(1, count)).Reverse().ToList();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ela.jfo.EN() + ex.Message);
                return new List<string>();
            }
        }

        /// <summary>
        /// جداسازی بخش‌های ساختاری و بازگشت N بخش نهایی (تازه‌ترین).
        /// </summary>
        private static List<string> GetStructuredEntries(string content, string[] markers, int count)
        {
            // RemoveEmptyEntries also keeps the text before the first separator as a candidate,
            // but only when it contains a marker.
            var parts = content.Split(new[] { ela.jfo.dh() }, StringSplitOptions.RemoveEmptyEntries);
            var cleaned = parts.Select(p => p.Trim())
                               .Where(p => !string.IsNullOrWhiteSpace(p))
                               .Where(p => markers.Any(m => p.Contains(m, StringComparison.OrdinalIgnoreCase)));
            
            return cleaned.TakeLast(Math.Max(1, count)).Reverse().ToList();
        }

        /// <summary>
        /// فشرده‌سازی StackTrace — حذف خطوط غیر مرتبط و اختصارسازی
        /// </summary>
        private static string GetFormattedStackTrace(Exception ex)
        {
            // An exception created but never thrown, as in LogFatal(string) or LogError(string),
            // has no stack trace and gets this fallback.
            if (string.IsNullOrEmpty(ex.StackTrace))
                return ela.jfo.En();

            // فقط خطوط مرتبط
            var lines = ex.StackTrace.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var relevantLines = new List<string>();

            foreach (var line in lines)
            {
                // Only lines containing one of the three markers are kept. When none match, the
                // result is an empty string rather than the fallback text.
                if (line.Contains(ela.jfo.EO()) ||
                    line.Contains(ela.jfo.Eo()) ||
                    line.Contains(ela.jfo.EP()))
                {
                    relevantLines.Add(line);
                }
            }

            // اگر خطوط زیاد بود، فقط ابتدا و انتها نمایش داده می‌شود
            if (relevantLines.Count > 20)
            {
                // Over 20 relevant lines are cut to the first 10, one separator line and the last
                // 5, which is 16 lines. For example, 30 lines keep 1–10 and 26–30.
                relevantLines = relevantLines.Take(10).Concat(new[] { ela.jfo.Ep() })
                                              .Concat(relevantLines.Skip(relevantLines.Count - 5)).ToList();
            }

            return string.Join(Environment.NewLine, relevantLines);
        }

        /// <summary>
        /// فرمت‌دهی رشته با پارامترها
        /// </summary>
        private static string FormatString(string format, object[] args)
        {
            if (string.IsNullOrEmpty(format))
                return string.Empty;

            // With no arguments the text is returned as is, so braces in a plain message are never
            // parsed. A malformed format also falls back to the raw text.
            if (args == null || args.Length == 0)
                return format;

            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format;
            }
        }

        /// <summary>
        /// منتظر تخلیه صف پیام‌های در حال نوشتن — فقط در shutdown یا پاک‌سازی فراخوانی شود.
        /// </summary>
        private static void DrainQueueSync(TimeSpan timeout)
        {
            try
            {
                var watch = Stopwatch.StartNew();
                // Polls every 20 ms. When the timeout expires it simply returns, so callers
                // continue even if entries are still being written.
                while (watch.Elapsed < timeout)
                {
                    // Both conditions are needed: Count drops when the worker takes an entry,
                    // while PendingLogs covers the write that is still in progress.
                    if (LogQueue.Count == 0 && Volatile.Read(ref PendingLogs) == 0)
                        return;
                    Thread.Sleep(20);
                }
            }
            catch { }
        }

        /// <summary>
        /// Pairs a target path with the exact text to append. The worker adds no newline of its
        /// own.
        /// </summary>
        private readonly record struct LogEntry(string FilePath, string Content);

        #endregion
    }
}
