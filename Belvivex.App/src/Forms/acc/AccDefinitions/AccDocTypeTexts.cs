namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of the document type form (FrmAccDocType, field _GlobalLangauge); each entry returns its own name.
/// </summary>
internal sealed class AccDocTypeTexts
{
    public string CodeMustBeUniqueMessage => nameof(CodeMustBeUniqueMessage);
    public string Information => nameof(Information);
    public string NameMustBeUniqueMessage => nameof(NameMustBeUniqueMessage);
    public string NoEdit => nameof(NoEdit);
    public string PredefinedAccHelper => nameof(PredefinedAccHelper);
    public string Success => nameof(Success);
    public string Warning => nameof(Warning);
}
