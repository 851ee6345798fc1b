/*
 * Holds five calendar display toggles: ShowEvents, ShowNotes, ShowCheckPays, ShowCheckRecsPending
 * and ShowCheckRecsDeposited. Each starts true, so a new instance shows every kind until a caller
 * turns one off.
 */
using ela;

namespace Belvivex.App.Services.ops;

public class CalendarSettings
{
    private bool _showEvents = true;
    public bool ShowEvents
    {
        get { return _showEvents; }
        set { _showEvents = value; }
    }

    private bool _showNotes = true;
    public bool ShowNotes
    {
        get { return _showNotes; }
        set { _showNotes = value; }
    }

    private bool _showCheckPays = true;
    public bool ShowCheckPays
    {
        get { return _showCheckPays; }
        set { _showCheckPays = value; }
    }

    /// <summary>
    /// ShowCheckRecsPending and ShowCheckRecsDeposited are separate flags, so either one can be
    /// hidden while the other stays on.
    /// </summary>
    private bool _showCheckRecsPending = true;
    public bool ShowCheckRecsPending
    {
        get { return _showCheckRecsPending; }
        set { _showCheckRecsPending = value; }
    }

    private bool _showCheckRecsDeposited = true;
    public bool ShowCheckRecsDeposited
    {
        get { return _showCheckRecsDeposited; }
        set { _showCheckRecsDeposited = value; }
    }
}
