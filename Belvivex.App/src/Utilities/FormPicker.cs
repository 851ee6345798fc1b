namespace Belvivex.App.Utilities;

/// <summary>A picker dialog: after OK, SelectedEntity holds what the user picked.</summary>
public interface IPickerForm<T>
{
    bool HasSelection { get; }
    T SelectedEntity { get; }
}

/// <summary>What a picker dialog returned: Completed is true only when the user confirmed a selection.</summary>
public class PickerResult<T>
{
    public bool Completed { get; set; }
    public T Entity { get; set; } = default!;
}
