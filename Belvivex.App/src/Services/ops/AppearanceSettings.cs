using ela;

namespace Belvivex.App.Services.ops;

public class AppearanceSettings
{
    /// <summary>Theme and font a user has before choosing one.</summary>
    public static string DefaultTheme => jfo.Bq();
    public static string DefaultFont => jfo.aR();

    /// <summary>
    /// Both defaults are read from jfo for each new instance, at construction.
    /// </summary>
    private string _selectedTheme = jfo.Bq();
    public string SelectedTheme
    {
        get { return _selectedTheme; }
        set { _selectedTheme = value; }
    }

    private string _selectedFont = jfo.aR();
    /// <summary>Font family name.</summary>
    public string SelectedFont
    {
        get { return _selectedFont; }
        set { _selectedFont = value; }
    }
}
