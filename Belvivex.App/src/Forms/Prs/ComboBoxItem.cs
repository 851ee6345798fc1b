namespace Belvivex.App.Forms.Prs
{
    /// <summary>An item of a combo list: the stored value and the text shown for it.</summary>
    public class ComboBoxItem<T>
    {
        public ComboBoxItem(T value, string text)
        {
            Value = value;
            Text = text;
        }

        public T Value { get; }
        public string Text { get; }

        public override string ToString() => Text;
    }

    /// <summary>
    /// Status of the program's licence/start check as the person form reads it: an unreadable or
    /// expired state disables saving.
    /// </summary>
    public enum CoreStatusCode
    {
        UnReadable,
        Expired
    }
}
