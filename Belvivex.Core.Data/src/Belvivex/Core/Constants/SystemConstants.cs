namespace Belvivex.Core.Constants;

/// <summary>
/// Provides constant values used throughout the system. 
/// </summary>
/// <remarks>Use this static class to access system-wide defaults, such as system user id, control dimensions and the current schema version. </remarks>
public static class SystemConstants
{
    public const long SYSTEM_USER_ID = -1;    

    public const int CONTROL_HEIGHT = 22;
    public const int BUTTON_HEIGHT = 26;
    public const int BUTTON_MIN_WIDTH = 24;
    public const int GRID_COLUMN_HEADER_HEIGHT = 32;
    public const int GRID_ROW_HEADER_WIDTH = 15;
    public const int CORNER_RADIUS = 5;

    /// <summary>
    /// Const values are copied into referencing assemblies at compile time, so rebuild every
    /// assembly that reads this after changing it.
    /// </summary>
    public const int CURRENT_SCHEMA_VERSION = 10007;
}
