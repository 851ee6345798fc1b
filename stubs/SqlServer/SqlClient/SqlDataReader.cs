// Stand-in for Microsoft.Data.SqlClient.SqlDataReader: reads the rows PostgreSQL returns (or rows the
// stand-in produced itself, such as RESTORE FILELISTONLY) and gives typed values the way SqlClient's
// callers read them (GetByte of a tinyint flag, GetInt32 of a count, ...).
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Microsoft.Data.SqlClient;

public sealed class SqlDataReader : DbDataReader
#if NETFRAMEWORK
    , IAsyncDisposable
#endif
{
    private readonly DbDataReader _inner;
    private readonly Action _onClose;

    internal SqlDataReader(DbDataReader inner, Action onClose = null)
    {
        _inner = inner;
        _onClose = onClose;
    }

    private static T Wrap<T>(Func<T> f)
    {
        try { return f(); }
        catch (Exception ex) when (SqlException.From(ex) is { } sx && sx != ex) { throw sx; }
    }

    private T As<T>(int i, Func<object, T> convert)
    {
        var v = Wrap(() => _inner.GetValue(i));
        if (v is T t) return t;
        if (v is DBNull) throw new InvalidCastException("Data is Null. This method or property cannot be called on Null values.");
        return convert(v);
    }

    public override bool Read() => Wrap(() => _inner.Read());
    public override Task<bool> ReadAsync(CancellationToken cancellationToken) => Task.Run(() => Read(), cancellationToken);
    public override bool NextResult() => Wrap(() => _inner.NextResult());
    public override Task<bool> NextResultAsync(CancellationToken cancellationToken) => Task.Run(() => NextResult(), cancellationToken);

    public override int Depth => _inner.Depth;
    public override bool IsClosed => _inner.IsClosed;
    public override int RecordsAffected => _inner.RecordsAffected;
    public override int FieldCount => _inner.FieldCount;
    public override bool HasRows => _inner.HasRows;
    public override object this[int ordinal] => GetValue(ordinal);
    public override object this[string name] => GetValue(GetOrdinal(name));

    public override string GetName(int ordinal) => _inner.GetName(ordinal);
    public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
    public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);
    public override Type GetFieldType(int ordinal) => _inner.GetFieldType(ordinal);
    public override object GetValue(int ordinal) => Wrap(() => _inner.GetValue(ordinal));
    public override int GetValues(object[] values) => Wrap(() => _inner.GetValues(values));
    public override bool IsDBNull(int ordinal) => Wrap(() => _inner.IsDBNull(ordinal));
    public override Task<bool> IsDBNullAsync(int ordinal, CancellationToken cancellationToken) => Task.FromResult(IsDBNull(ordinal));
    public override DataTable GetSchemaTable() => _inner.GetSchemaTable();

    public override bool GetBoolean(int ordinal) => As(ordinal, v => Convert.ToBoolean(v, CultureInfo.InvariantCulture));
    public override byte GetByte(int ordinal) => As(ordinal, v => Convert.ToByte(v, CultureInfo.InvariantCulture));
    public override char GetChar(int ordinal) => As(ordinal, v => Convert.ToChar(v, CultureInfo.InvariantCulture));
    public override DateTime GetDateTime(int ordinal) => As(ordinal, v => v is DateTimeOffset o ? o.DateTime : Convert.ToDateTime(v, CultureInfo.InvariantCulture));
    public override decimal GetDecimal(int ordinal) => As(ordinal, v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
    public override double GetDouble(int ordinal) => As(ordinal, v => Convert.ToDouble(v, CultureInfo.InvariantCulture));
    public override float GetFloat(int ordinal) => As(ordinal, v => Convert.ToSingle(v, CultureInfo.InvariantCulture));
    public override Guid GetGuid(int ordinal) => As(ordinal, v => Guid.Parse(Convert.ToString(v, CultureInfo.InvariantCulture)));
    public override short GetInt16(int ordinal) => As(ordinal, v => Convert.ToInt16(v, CultureInfo.InvariantCulture));
    public override int GetInt32(int ordinal) => As(ordinal, v => Convert.ToInt32(v, CultureInfo.InvariantCulture));
    public override long GetInt64(int ordinal) => As(ordinal, v => Convert.ToInt64(v, CultureInfo.InvariantCulture));
    public override string GetString(int ordinal) => As(ordinal, v => Convert.ToString(v, CultureInfo.InvariantCulture));

    public override T GetFieldValue<T>(int ordinal)
    {
        var v = GetValue(ordinal);
        if (v is T t) return t;
        if (v is DBNull && default(T) == null) return default;
        var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (target.IsEnum) return (T)Enum.ToObject(target, v);
        return (T)Convert.ChangeType(v, target, CultureInfo.InvariantCulture);
    }

    public override Task<T> GetFieldValueAsync<T>(int ordinal, CancellationToken cancellationToken) => Task.FromResult(GetFieldValue<T>(ordinal));

    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        => Wrap(() => _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length));

    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        => Wrap(() => _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length));

    public override IEnumerator GetEnumerator() => new DbEnumerator(this, closeReader: false);

    public override void Close()
    {
        _inner.Close();
        _onClose?.Invoke();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _inner.Dispose();
            _onClose?.Invoke();
        }
        base.Dispose(disposing);
    }

#if NETFRAMEWORK
    /// <summary>DisposeAsync (await using) of the newer frameworks' DbDataReader; net48's has none.</summary>
    public ValueTask DisposeAsync()
    {
        Dispose();
        return default;
    }
#endif
}
