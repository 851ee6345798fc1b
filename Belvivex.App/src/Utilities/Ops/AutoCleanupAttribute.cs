namespace Belvivex.App.Utilities.Ops;

/// <summary>
/// Marks a property or field to be automatically cleaned up during form cleanup.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class AutoCleanupAttribute : Attribute
{
    /// <summary>
    /// Indicates whether the object should be disposed (if it implements IDisposable).
    /// Default is true.
    /// </summary>
    public bool DisposeOnCleanup
    {
        get => _disposeOnCleanup;
        set => _disposeOnCleanup = value;
    }

    /// <summary>
    /// Indicates whether event subscriptions should be cleared (if object implements INotifyPropertyChanged).
    /// Default is false.
    /// </summary>
    public bool ClearEvents
    {
        get => _clearEvents;
        set => _clearEvents = value;
    }

    /// <summary>
    /// Indicates whether the property/field should be set to null after cleanup.
    /// Default is true.
    /// </summary>
    public bool SetToNull
    {
        get => _setToNull;
        set => _setToNull = value;
    }

    /// <summary>
    /// ClearEvents starts false and the other two start true, so a bare [AutoCleanup] disposes the
    /// member and sets it to null.
    /// </summary>
    private bool _clearEvents;
    private bool _disposeOnCleanup = true;
    private bool _setToNull = true;

    /// <summary>
    /// Only DisposeOnCleanup is a constructor argument. The other flags are set by name, as in
    /// [AutoCleanup(false, SetToNull = false)].
    /// </summary>
    public AutoCleanupAttribute(bool disposeOnCleanup = true)
    {
        DisposeOnCleanup = disposeOnCleanup;
    }
}
