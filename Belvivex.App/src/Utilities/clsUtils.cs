using System.Data;
using Belvivex.App.Utilities.Data;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json.Linq;

namespace Belvivex.App.Utilities
{
    /// <summary>Database calls the report exports make directly.</summary>
    public static class clsUtils
    {
        /// <summary>
        /// Runs a stored procedure and returns its rows as JSON objects (column name to value), sorted
        /// by the grid's ORDER BY text ("Name DESC") when one is given and the column is returned.
        /// </summary>
        public static JArray ExecProcedureToJArray(string procedureName, SqlParameter[] parameters, string orderByClause)
        {
            var rows = new List<JObject>();
            using (var connection = new SqlConnection(ConnectionManager.ConnectionString))
            using (var command = new SqlCommand(procedureName, connection) { CommandType = CommandType.StoredProcedure })
            {
                // A list of ids goes as comma-separated text, which the procedure splits (SqlClient maps no list).
                foreach (var parameter in parameters.Where(p => p.Value is IEnumerable<long>))
                    parameter.Value = string.Join(",", (IEnumerable<long>)parameter.Value);
                command.Parameters.AddRange(parameters);
                connection.Open();
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    var row = new JObject();
                    for (var i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? JValue.CreateNull() : JToken.FromObject(reader.GetValue(i));
                    rows.Add(row);
                }
            }

            var order = (orderByClause ?? string.Empty).Trim().Split(' ');
            if (order[0].Length > 0 && rows.Count > 0 && rows[0].ContainsKey(order[0]))
                rows = (order.Length > 1 && order[1].Equals("DESC", StringComparison.OrdinalIgnoreCase)
                    ? rows.OrderByDescending(r => r[order[0]]?.ToString())
                    : rows.OrderBy(r => r[order[0]]?.ToString())).ToList();
            return new JArray(rows);
        }
    }
}
