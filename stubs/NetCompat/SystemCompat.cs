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
