// Stand-in for Microsoft.Data.SqlClient.SqlConnection: a connection to PostgreSQL (Npgsql) opened
// from a SQL Server connection string; the database is given the SQL Server built-in objects the
// program's statements use (see ServerObjects) when first opened.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Microsoft.Data.SqlClient;

public sealed class SqlConnection : DbConnection
#if NETFRAMEWORK
    , IAsyncDisposable
#endif
{
    private string _connectionString = "";
    private readonly bool _owned = true;

    static SqlConnection()
    {
        // DateTime is "timestamp without time zone", as SQL Server's datetime/datetime2 keep no offset.
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
    }

    public SqlConnection() { Inner = new NpgsqlConnection(); }

    public SqlConnection(string connectionString) : this()
    {
        ConnectionString = connectionString;
    }

    /// <summary>The view of a connection EF Core holds (GetDbConnection): commands made here are SQL Server ones.</summary>
    internal SqlConnection(NpgsqlConnection existing, string npgsqlConnectionString)
    {
        Inner = existing;
        _owned = false;
        NpgsqlConnectionString = npgsqlConnectionString;
        var b = new NpgsqlConnectionStringBuilder(npgsqlConnectionString);
        _connectionString = new SqlConnectionStringBuilder { DataSource = b.Host + "," + b.Port, InitialCatalog = b.Database, UserID = b.Username, Password = b.Password }.ConnectionString;
    }

    internal NpgsqlConnection Inner { get; }

    internal string NpgsqlConnectionString { get; private set; } = "";

    public override string ConnectionString
    {
        get => _connectionString;
        set
        {
            _connectionString = value ?? "";
            NpgsqlConnectionString = SqlConnectionStringConverter.ToNpgsql(_connectionString) ?? "";
            Inner.ConnectionString = NpgsqlConnectionString;
        }
    }

    public override string Database => Inner.State == ConnectionState.Open ? Inner.Database : new SqlConnectionStringBuilder(_connectionString).InitialCatalog;

    /// <summary>As SqlClient: the Data Source of the connection string.</summary>
    public override string DataSource => new SqlConnectionStringBuilder(_connectionString).DataSource;

    public override string ServerVersion => Inner.ServerVersion;

    public override ConnectionState State => Inner.State;

    public override int ConnectionTimeout => Inner.ConnectionTimeout;

    public override void Open()
    {
        try { Inner.Open(); }
        catch (Exception ex) when (SqlException.From(ex) is { } sx) { throw sx; }
        ServerObjects.Ensure(NpgsqlConnectionString);
    }

    public override async Task OpenAsync(CancellationToken cancellationToken)
    {
        try { await Inner.OpenAsync(cancellationToken).ConfigureAwait(false); }
        catch (Exception ex) when (!(ex is OperationCanceledException) && SqlException.From(ex) is { } sx) { throw sx; }
        await Task.Run(() => ServerObjects.Ensure(NpgsqlConnectionString)).ConfigureAwait(false);
    }

    public override void Close() => Inner.Close();

    public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);

    public new SqlCommand CreateCommand() => new SqlCommand { Connection = this };

    protected override DbCommand CreateDbCommand() => CreateCommand();

    protected override void Dispose(bool disposing)
    {
        if (disposing && _owned) Inner.Dispose();
        base.Dispose(disposing);
    }

#if NETFRAMEWORK
    /// <summary>DisposeAsync (await using) of the newer frameworks' DbConnection; net48's has none.</summary>
    public ValueTask DisposeAsync()
    {
        Dispose();
        return default;
    }
#endif
}
