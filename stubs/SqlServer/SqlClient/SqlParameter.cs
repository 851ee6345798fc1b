// Stand-in for Microsoft.Data.SqlClient.SqlParameter (an Npgsql parameter underneath, so EF Core's
// PostgreSQL provider takes it as one of its own).
using System.Data;
using Npgsql;
using NpgsqlTypes;

namespace Microsoft.Data.SqlClient;

public sealed class SqlParameter : NpgsqlParameter
{
    private SqlDbType? _sqlDbType;

    public SqlParameter() { }

    public SqlParameter(string parameterName, object value) : base(parameterName, value ?? DBNull.Value) { }

    public SqlParameter(string parameterName, SqlDbType dbType) : base(parameterName, Map(dbType)) { _sqlDbType = dbType; }

    public SqlParameter(string parameterName, SqlDbType dbType, int size) : base(parameterName, Map(dbType), size) { _sqlDbType = dbType; }

    /// <summary>Set only when the program names the SQL Server type; otherwise the server infers it, as SQL Server converts implicitly.</summary>
    internal bool HasExplicitType => _sqlDbType.HasValue;

    public SqlDbType SqlDbType
    {
        get => _sqlDbType ?? SqlDbType.NVarChar;
        set { _sqlDbType = value; NpgsqlDbType = Map(value); }
    }

    private static NpgsqlDbType Map(SqlDbType t) => t switch
    {
        SqlDbType.BigInt => NpgsqlDbType.Bigint,
        SqlDbType.Int => NpgsqlDbType.Integer,
        SqlDbType.SmallInt or SqlDbType.TinyInt => NpgsqlDbType.Smallint,
        SqlDbType.Bit => NpgsqlDbType.Boolean,
        SqlDbType.Decimal or SqlDbType.Money or SqlDbType.SmallMoney => NpgsqlDbType.Numeric,
        SqlDbType.Float => NpgsqlDbType.Double,
        SqlDbType.Real => NpgsqlDbType.Real,
        SqlDbType.Date => NpgsqlDbType.Date,
        SqlDbType.Time => NpgsqlDbType.Time,
        SqlDbType.DateTime or SqlDbType.DateTime2 or SqlDbType.SmallDateTime => NpgsqlDbType.Timestamp,
        SqlDbType.DateTimeOffset => NpgsqlDbType.TimestampTz,
        SqlDbType.UniqueIdentifier => NpgsqlDbType.Uuid,
        SqlDbType.Binary or SqlDbType.VarBinary or SqlDbType.Image or SqlDbType.Timestamp => NpgsqlDbType.Bytea,
        SqlDbType.Xml => NpgsqlDbType.Xml,
        _ => NpgsqlDbType.Text,
    };
}
