using System.Globalization;

namespace Belvivex.App.Services.ops
{
    public partial class UserSettingsService
    {
        /// <summary>
        /// Text form of a setting value, the counterpart of ParseValue: invariant culture for numbers,
        /// round-trip format for dates, member names for enums, "" for null.
        /// </summary>
        private static string SerializeValue<T>(T value)
        {
            if (value == null) return string.Empty;
            object boxed = value;
            return boxed switch
            {
                string s => s,
                bool b => b ? bool.TrueString : bool.FalseString,
                DateTime d => d.ToString("o", CultureInfo.InvariantCulture),
                Enum e => e.ToString(),
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => Convert.ToString(boxed, CultureInfo.InvariantCulture) ?? string.Empty
            };
        }
    }
}
