/*
 * Writes log entries of Warning level and above to a single text file shared by every category.
 * The provider gives each category a FileLogger that shares the file path, the size limits and one
 * lock object, so appends and trims from loggers of the same provider run one at a time. Before
 * each append, a file that has reached 5 MB is cut down to the newest lines that fit in 2 MB. All
 * file errors are swallowed, so a logging call never throws because of I/O.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using Microsoft.Extensions.Logging;

namespace Belvivex.MobileService.Utilities
{
    [SupportedOSPlatform("windows")]
    public class FileLoggerProvider : ILoggerProvider
    {
        private readonly string _logFilePath;
        /// <summary>
        /// Once the file reaches this size, the next write trims it first.
        /// </summary>
        private const long MaxLogFileSizeBytes = 5 * 1024 * 1024; // 5 MB limit
        /// <summary>
        /// After a trim, at most this many bytes of the newest lines are kept.
        /// </summary>
        private const long MaxLogRetentionBytes = 2 * 1024 * 1024; // 2 MB retention window
        /// <summary>
        /// The lock belongs to this provider; another provider writing the same path would not be
        /// coordinated with it.
        /// </summary>
        private readonly object _lockObj = new();

        public FileLoggerProvider(string logFilePath)
        {
            _logFilePath = logFilePath;
            var dir = Path.GetDirectoryName(logFilePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }

        public ILogger CreateLogger(string categoryName)
        {
            return new FileLogger(_logFilePath, categoryName, _lockObj, MaxLogFileSizeBytes, MaxLogRetentionBytes);
        }

        /// <summary>
        /// Nothing to release, since every write opens and closes the file itself.
        /// </summary>
        public void Dispose() { }

        private class FileLogger : ILogger
        {
            private readonly string _filePath;
            private readonly string _category;
            private readonly object _lockObj;
            private readonly long _maxFileSize;
            private readonly long _maxRetention;

            public FileLogger(string filePath, string category, object lockObj, long maxFileSize, long maxRetention)
            {
                _filePath = filePath;
                _category = category;
                _lockObj = lockObj;
                _maxFileSize = maxFileSize;
                _maxRetention = maxRetention;
            }

            /// <summary>
            /// Scopes are not supported.
            /// </summary>
            public IDisposable BeginScope<TState>(TState state) => null;

            public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Warning;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (!IsEnabled(logLevel)) return;

                // The timestamp uses local time; an exception's full text follows the message on a
                // new line.
                var message = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{logLevel}] {_category}: {formatter(state, exception)}";
                if (exception != null)
                {
                    message += $"\n{exception}";
                }

                // The lock makes the size check, trim and append one step, so two loggers cannot
                // trim the file twice or append between a read and a rewrite.
                lock (_lockObj)
                {
                    try
                    {
                        RotateLogIfNeeded();
                        File.AppendAllText(_filePath, message + Environment.NewLine, System.Text.Encoding.UTF8);
                    }
                    catch { }
                }
            }

            private void RotateLogIfNeeded()
            {
                try
                {
                    var fileInfo = new FileInfo(_filePath);
                    // A 4 MB file returns here without being read.
                    if (!fileInfo.Exists || fileInfo.Length < _maxFileSize)
                        return;

                    // Read all lines and keep only those that fit within the 2MB retention limit
                    var allLines = File.ReadAllLines(_filePath);
                    long currentBytes = 0;
                    int startIndex = allLines.Length - 1;

                    // Walks from the newest line back, counting UTF-8 bytes plus two for the line
                    // break. With 100-byte lines, each counts 102, so 2,097,152 / 102 keeps the
                    // last 20,560 lines.
                    for (int i = allLines.Length - 1; i >= 0; i--)
                    {
                        long lineBytes = System.Text.Encoding.UTF8.GetByteCount(allLines[i]) + 2; // +2 for CRLF/Newline
                        if (currentBytes + lineBytes > _maxRetention)
                        {
                            // Stops at the first line that would overflow. If the newest line
                            // alone exceeds the limit, startIndex equals the line count and the
                            // file is rewritten empty.
                            startIndex = i + 1;
                            break;
                        }
                        currentBytes += lineBytes;
                        startIndex = i;
                    }

                    // Nothing to drop when every line fits within the retention limit
                    if (startIndex <= 0)
                        return;

                    var remainingLines = allLines.Skip(startIndex).ToArray();
                    // The whole file is rewritten with only the kept lines.
                    File.WriteAllLines(path: _filePath, contents: remainingLines, encoding: System.Text.Encoding.UTF8);
                }
                catch { }
            }
        }
    }
}
