// Stand-in for FastReport.Data: a registered data source (one DataTable of the registered DataSet). Only the
// called members.
using System.Data;

namespace FastReport.Data
{
    public class DataSourceBase
    {
        public string Name { get; internal set; } = string.Empty;

        /// <summary>Registered sources start disabled, as the callers expect; enabled ones are shown/exported.</summary>
        public bool Enabled { get; set; }

        public DataTable Table { get; internal set; } = new DataTable();
    }

    public class TableDataSource : DataSourceBase
    {
    }
}
