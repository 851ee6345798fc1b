/*
 * Times a block: the stopwatch starts when Measure creates the timer, and Dispose stops it and
 * writes one line with the name and the whole elapsed milliseconds to both the debug output and
 * the app log.
 */
using System.Diagnostics;
using Belvivex.App.Utilities.Logger;

namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>Measures how long a block takes (using ConsoleTimer.Measure("name")) and logs it.</summary>
    public sealed class ConsoleTimer : IDisposable
    {
        private readonly string _name;
        /// <summary>
        /// Because it starts at construction, the time counted is everything between Measure and
        /// Dispose.
        /// </summary>
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        private ConsoleTimer(string name) => _name = name;

        public static ConsoleTimer Measure(string name) => new ConsoleTimer(name);

        public void Dispose()
        {
            _watch.Stop();
            var line = $"[TIMER] {_name}: {_watch.ElapsedMilliseconds} ms";
            Debug.WriteLine(line);
            AppLogger.LogInfo(line);
        }
    }
}
