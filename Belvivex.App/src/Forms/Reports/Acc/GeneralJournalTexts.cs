namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// Text table of the general journal (FrmGeneralJournal, field _localizer), read by key; each entry returns its own key.
/// </summary>
internal sealed class GeneralJournalTexts
{
    public string this[string key] => key;
}
