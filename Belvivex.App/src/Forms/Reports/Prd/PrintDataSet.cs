using System.Data;

namespace Belvivex.App.Forms.Reports.Prd
{
    /// <summary>The table of reason/field rows that the product profile report prints.</summary>
    public class PrintDataSet
    {
        public DataTable Data { get; } = new DataTable();
    }
}
