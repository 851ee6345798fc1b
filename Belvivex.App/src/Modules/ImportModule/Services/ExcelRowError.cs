using System.Collections.Generic;

namespace Belvivex.App.Modules.ImportModule.Services
{
    /// <summary>
    /// One rejected spreadsheet row: its number in the sheet, the messages of its invalid cells and the values read.
    /// </summary>
    public class ExcelRowError
    {
        public int RowNumber { get; set; }
        public List<string> Errors { get; set; } = new List<string>();
        public Dictionary<string, object?> RowData { get; set; } = new Dictionary<string, object?>();
    }

    /// <summary>
    /// Outcome of checking one cell against its column: valid or not, the messages, and the id a lookup
    /// column's text resolved to.
    /// </summary>
    public class ColumnValidationResult
    {
        public bool IsValid { get; set; }
        public List<string> Errors { get; set; } = new List<string>();
        public long? ForeignKeyId { get; set; }
        public string? DisplayName { get; set; }
    }
}
