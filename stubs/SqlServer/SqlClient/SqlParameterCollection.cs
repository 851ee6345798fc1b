// Stand-in for Microsoft.Data.SqlClient.SqlParameterCollection.
using System.Collections;
using System.Data.Common;

namespace Microsoft.Data.SqlClient;

public sealed class SqlParameterCollection : DbParameterCollection
{
    private readonly List<DbParameter> _items = new();

    internal IReadOnlyList<DbParameter> Items => _items;

    public SqlParameter AddWithValue(string parameterName, object value)
    {
        var p = new SqlParameter(parameterName, value);
        _items.Add(p);
        return p;
    }

    public SqlParameter Add(SqlParameter value)
    {
        _items.Add(value);
        return value;
    }

    public override int Add(object value)
    {
        // A parameter that is already in a collection can be added again here, where SqlClient
        // throws ArgumentException.
        _items.Add((DbParameter)value);
        return _items.Count - 1;
    }

    public override void AddRange(Array values)
    {
        foreach (var v in values) Add(v);
    }

    public override void Clear() => _items.Clear();
    public override bool Contains(object value) => _items.Contains((DbParameter)value);
    public override bool Contains(string value) => IndexOf(value) >= 0;
    public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
    public override int Count => _items.Count;
    public override IEnumerator GetEnumerator() => _items.GetEnumerator();
    public override int IndexOf(object value) => _items.IndexOf((DbParameter)value);
    public override int IndexOf(string parameterName)
    {
        var n = (parameterName ?? "").TrimStart('@');
        return _items.FindIndex(p => string.Equals((p.ParameterName ?? "").TrimStart('@'), n, StringComparison.OrdinalIgnoreCase));
    }
    public override void Insert(int index, object value) => _items.Insert(index, (DbParameter)value);
    public override bool IsFixedSize => false;
    public override bool IsReadOnly => false;
    public override bool IsSynchronized => false;
    public override void Remove(object value) => _items.Remove((DbParameter)value);
    public override void RemoveAt(int index) => _items.RemoveAt(index);
    public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));
    public override object SyncRoot => _items;
    protected override DbParameter GetParameter(int index) => _items[index];
    /// <summary>
    /// An unknown name gives index -1, so List throws ArgumentOutOfRangeException here and in the
    /// other by-name members, where SqlClient throws IndexOutOfRangeException.
    /// </summary>
    protected override DbParameter GetParameter(string parameterName) => _items[IndexOf(parameterName)];
    protected override void SetParameter(int index, DbParameter value) => _items[index] = value;
    protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = value;
}
