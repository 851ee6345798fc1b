// Compatibility stand-in for ArgumentNullException.ThrowIfNull (.NET 6), which the app calls and net48 lacks.
using System.Runtime.CompilerServices;

namespace System;

public static class SystemCompatExtensions
{
    extension(ArgumentNullException)
    {
        /// <summary>Throws ArgumentNullException when <paramref name="argument"/> is null.</summary>
        public static void ThrowIfNull(object? argument, [CallerArgumentExpression(nameof(argument))] string? paramName = null)
        {
            if (argument is null) throw new ArgumentNullException(paramName);
        }
    }
}

public static class StringCompatExtensions
{
    extension(ObjectDisposedException)
    {
        /// <summary>Throws ObjectDisposedException for <paramref name="instance"/> when <paramref name="condition"/> is true (.NET 7).</summary>
        public static void ThrowIf(bool condition, object instance)
        {
            if (condition) throw new ObjectDisposedException(instance?.GetType().FullName);
        }
    }

    extension(long)
    {
        /// <summary>Parses a span of characters (.NET Core long.Parse(ReadOnlySpan&lt;char&gt;, NumberStyles)).</summary>
        public static long Parse(ReadOnlySpan<char> s, System.Globalization.NumberStyles style = System.Globalization.NumberStyles.Integer, IFormatProvider? provider = null) =>
            long.Parse(s.ToString(), style, provider);
    }
}
