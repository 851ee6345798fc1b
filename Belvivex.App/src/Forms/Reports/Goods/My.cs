namespace Belvivex.App
{
    /// <summary>
    /// Per-call-site UI texts: My[lang, code, mode, text] gives the text written at the call site
    /// for that language and code (the call site's own text wins; without one the code stands).
    /// </summary>
    public sealed class My
    {
        /// <summary>
        /// How a text is looked up: PerCallSite takes the text written where it is used.
        /// </summary>
        public enum ContextLanguageMode
        {
            PerCallSite,
            Shared
        }

        private readonly Dictionary<(string Lang, string Code), string> _texts = new();

        public string this[string lang, string code, ContextLanguageMode mode, string? text = null]
        {
            get
            {
                if (mode == ContextLanguageMode.PerCallSite && !string.IsNullOrEmpty(text))
                    return text!;
                if (_texts.TryGetValue((lang, code), out var shared))
                    return shared;
                if (!string.IsNullOrEmpty(text))
                    _texts[(lang, code)] = text!;
                return text ?? code;
            }
        }
    }
}
