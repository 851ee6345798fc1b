namespace Belvivex.App.Dtos
{
    /// <summary>Names of controls that keep their own look; the theming leaves grids with these names or tags alone.</summary>
    internal static class FrameworkUI
    {
        /// <summary>Name/Tag of a grid that shows plain string rows in its own colours.</summary>
        public const string StringGrid = nameof(StringGrid);
    }
}
