/*
 * Describes one grid import as eight column mappings plus four lookup definitions, returned from a
 * single method. Each column pairs a sheet header with a database field, a data type, a required
 * flag and help text. Each of the four columns flagged as a foreign key is matched, by the same
 * field value, to one lookup entry that names the referenced table, the schema and the fields used
 * to find and show a row. No state is kept, so calls need no order.
 */
using System.Collections.Generic;
using Belvivex.App.Modules.ImportModule.Services;

namespace Belvivex.App.Modules.ImportModule.Configs.Grid
{
    /// <summary>
    /// Implements IGridImportConfig so the config can be reached through that interface; the class
    /// holds no fields.
    /// </summary>
    public class AccDocDetailImportConfig : IGridImportConfig
    {
        /// <summary>
        /// Builds a new TableConfig and new lists on every call, so changing a returned list does
        /// not affect later calls.
        /// </summary>
        public Belvivex.App.Modules.ImportModule.Services.TableConfig GetConfig()
        {
            // Each column uses the same value for its sheet header and its display name. The
            // first, second, sixth and seventh columns are required. The first five share one data
            // type, the sixth and seventh share another, and only the last sets a length cap of
            // 500. Of the four foreign-key columns, only the second is marked required.
            return new TableConfig
            {
                Columns = new List<ColumnConfig>
                {
                    new ColumnConfig { ExcelColumn = ela.jfo.XQ(),  DatabaseField = ela.jfo.aw(), DisplayName = ela.jfo.XQ(),  IsRequired = true , DataType = ela.jfo.eu(), Help = ela.jfo.aCt() },
                    new ColumnConfig { ExcelColumn = ela.jfo.aCU(), DatabaseField = ela.jfo.aCu(), DisplayName = ela.jfo.aCU(), IsRequired = true, IsForeignKey = true, DataType = ela.jfo.eu(), Help = ela.jfo.aCV() },
                    new ColumnConfig { ExcelColumn = ela.jfo.aCv(), DatabaseField = ela.jfo.x(),  DisplayName = ela.jfo.aCv(), IsRequired = false, IsForeignKey = true, DataType = ela.jfo.eu(), Help = ela.jfo.aCW() },
                    new ColumnConfig { ExcelColumn = ela.jfo.aCw(), DatabaseField = ela.jfo.aCX(), DisplayName = ela.jfo.aCw(), IsRequired = false, IsForeignKey = true, DataType = ela.jfo.eu(), Help = ela.jfo.aCx() },
                    new ColumnConfig { ExcelColumn = ela.jfo.aCY(), DatabaseField = ela.jfo.aCy(), DisplayName = ela.jfo.aCY(), IsRequired = false, IsForeignKey = true, DataType = ela.jfo.eu(), Help = ela.jfo.aCZ() },
                    new ColumnConfig { ExcelColumn = ela.jfo.aCz(), DatabaseField = ela.jfo.acA(), DisplayName = ela.jfo.aCz(), IsRequired = true,  DataType = ela.jfo.Ka(), Help = ela.jfo.aca() },
                    new ColumnConfig { ExcelColumn = ela.jfo.acB(), DatabaseField = ela.jfo.acb(), DisplayName = ela.jfo.acB(), IsRequired = true,  DataType = ela.jfo.Ka(), Help = ela.jfo.acC() },
                    new ColumnConfig { ExcelColumn = ela.jfo.vk(),  DatabaseField = ela.jfo.aW(),  DisplayName = ela.jfo.vk(),  IsRequired = false, MaxLength = 500, DataType = ela.jfo.Kf(), Help = ela.jfo.acc() },
                },

                ForeignKeys = new List<ForeignKeyConfig>
                {
                    new ForeignKeyConfig
                    {
                        // Each lookup's DatabaseField repeats the value of one foreign-key column
                        // above, which pairs the lookup with that column. All four lookups share
                        // one lookup field, display field and schema, and only this first one
                        // lists test codes (three).
                        DatabaseField   = ela.jfo.aCu(),
                        ReferencedTable = ela.jfo.acD(),
                        LookupField     = ela.jfo.jV(),
                        DisplayField    = ela.jfo.If(),
                        Schema          = ela.jfo.acd(),
                        TestCodes = new List<TestCode>
                        {
                            new TestCode { Code = ela.jfo.fI(), Description = ela.jfo.acE() },
                            new TestCode { Code = ela.jfo.ace(), Description = ela.jfo.acF() },
                            new TestCode { Code = ela.jfo.acf(), Description = ela.jfo.acG() },
                        }
                    },
                    new ForeignKeyConfig
                    {
                        DatabaseField   = ela.jfo.x(),
                        ReferencedTable = ela.jfo.acg(),
                        LookupField     = ela.jfo.jV(),
                        DisplayField    = ela.jfo.If(),
                        Schema          = ela.jfo.acd(),
                    },
                    new ForeignKeyConfig
                    {
                        DatabaseField   = ela.jfo.aCX(),
                        ReferencedTable = ela.jfo.acH(),
                        LookupField     = ela.jfo.jV(),
                        DisplayField    = ela.jfo.If(),
                        Schema          = ela.jfo.acd(),
                    },
                    new ForeignKeyConfig
                    {
                        DatabaseField   = ela.jfo.aCy(),
                        ReferencedTable = ela.jfo.ach(),
                        LookupField     = ela.jfo.jV(),
                        DisplayField    = ela.jfo.If(),
                        Schema          = ela.jfo.acd(),
                    },
                },
            };
        }
    }
}
