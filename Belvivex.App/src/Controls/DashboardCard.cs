namespace Belvivex.App.Controls;

/// <summary>
/// One tile of the dashboard (FrmDashboard): a coloured panel with a title, a description line
/// (the card's figure), an optional picture and a "loading" state. Clicking anywhere on it raises
/// <see cref="CardClicked"/> with the card's key.
/// </summary>
public class DashboardCard : Panel
{
    private readonly Label _lblTitle;
    private readonly Label _lblDescription;
    private readonly PictureBox _picIcon;
    private Color _color = Color.SteelBlue;
    private bool _isLoading;
    private string _description = string.Empty;

    public DashboardCard(string key, string title)
    {
        Key = key;
        Dock = DockStyle.Fill;
        Margin = new Padding(8);
        Padding = new Padding(10);
        RightToLeft = RightToLeft.Yes;
        Cursor = Cursors.Hand;
        BackColor = _color;

        _picIcon = new PictureBox { Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Transparent };
        _lblTitle = new Label
        {
            Dock = DockStyle.Top,
            Height = 30,
            ForeColor = Color.White,
            Font = new Font(Control.DefaultFont.FontFamily, 11F, FontStyle.Bold),
            TextAlign = ContentAlignment.MiddleRight,
            BackColor = Color.Transparent,
            Text = title
        };
        _lblDescription = new Label
        {
            Dock = DockStyle.Fill,
            ForeColor = Color.White,
            Font = new Font(Control.DefaultFont.FontFamily, 10F),
            TextAlign = ContentAlignment.MiddleRight,
            BackColor = Color.Transparent
        };
        Controls.Add(_lblDescription);
        Controls.Add(_picIcon);
        Controls.Add(_lblTitle);

        foreach (Control c in new Control[] { this, _lblTitle, _lblDescription, _picIcon })
        {
            c.Click += (_, _) => CardClicked?.Invoke(this, Key);
        }
    }

    /// <summary>The card's key (one of DashboardCardKeys.All).</summary>
    public string Key { get; }

    /// <summary>Raised with the card's key when the card is clicked.</summary>
    public event EventHandler<string>? CardClicked;

    public string Title
    {
        get => _lblTitle.Text;
        set => _lblTitle.Text = value;
    }

    public string Description
    {
        get => _description;
        set
        {
            _description = value ?? string.Empty;
            if (!_isLoading)
            {
                _lblDescription.Text = _description;
            }
        }
    }

    public Color Color
    {
        get => _color;
        set
        {
            _color = value;
            BackColor = value;
        }
    }

    public Image? IconImage
    {
        get => _picIcon.Image;
        set
        {
            _picIcon.Image = value;
            _picIcon.Visible = value != null;
        }
    }

    /// <summary>While true the description line reads "…" (the figure is being loaded).</summary>
    public bool IsLoading
    {
        get => _isLoading;
        set
        {
            _isLoading = value;
            _lblDescription.Text = value ? "در حال بارگذاری…" : _description;
        }
    }
}
