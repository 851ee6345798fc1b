using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;
using Belvivex.App.Utilities.Theming;
using Belvivex.App.Dtos;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Belvivex.App.Utilities.Helpers
{
    /// <summary>
    /// Represents a binding list that supports sorting by any property.
    /// Custom comparers can be registered per property via <see cref="RegisterComparer"/>.
    /// </summary>
    /// <typeparam name="T">The type of elements contained in the list.</typeparam>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = false)]
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        /// <summary>
        /// Keys match case-insensitively, so "Name" and "name" share one entry. Registering the
        /// same property again replaces the earlier comparer.
        /// </summary>
        private readonly Dictionary<string, IComparer<object>> _customComparers
            = new Dictionary<string, IComparer<object>>(StringComparer.OrdinalIgnoreCase);

        private IComparer<string> _defaultStringComparer = new NaturalStringComparer();

        public SortableBindingList() { }

        public SortableBindingList(IEnumerable<T> list) : base(list.ToList()) { }

        /// <summary>
        /// Registers a custom comparer for a specific property name.
        /// When registered, this comparer takes priority over all built-in type-based sorting strategies.
        /// </summary>
        /// <typeparam name="TProperty">The type of the property being compared.</typeparam>
        /// <param name="propertyName">The name of the property to register the comparer for.</param>
        /// <param name="comparer">The comparer instance defining the sorting logic.</param>
        public void RegisterComparer<TProperty>(string propertyName, IComparer<TProperty> comparer)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
                throw new ArgumentException(ela.jfo.fq(), ela.jfo.fR());
            if (comparer == null)
                throw new ArgumentNullException(ela.jfo.fr());

            // PropertyDescriptor.GetValue returns object, so the typed comparer is wrapped in an
            // object comparer. Values that are not TProperty fall back to an ordinal comparison of
            // their ToString text.
            _customComparers[propertyName] = Comparer<object>.Create((a, b) =>
            {
                // Nulls come before any value when sorting ascending, and after every value when
                // sorting descending.
                if (a == null && b == null) return 0;
                if (a == null) return -1;
                if (b == null) return 1;
                if (a is TProperty ta && b is TProperty tb)
                    return comparer.Compare(ta, tb);

                // Fallback: convert to string comparison
                return string.Compare(a.ToString(), b.ToString(), StringComparison.Ordinal);
            });
        }

        /// <summary>
        /// Registers a custom comparer using a lambda expression to identify the property.
        /// This is the preferred way to register comparers as it is strongly typed and refactoring-safe.
        /// </summary>
        /// <typeparam name="TProperty">The type of the property being compared.</typeparam>
        /// <param name="property">An expression returning the property to compare.</param>
        /// <param name="comparer">The comparer instance defining the sorting logic.</param>
        public void RegisterComparer<TProperty>(
            Expression<Func<T, TProperty>> property,
            IComparer<TProperty> comparer)
        {
            if (property == null) throw new ArgumentNullException(ela.jfo.fS());

            MemberInfo member = ExtractMember(property);
            // Only the member name is kept. ApplySortCore finds the comparer by descriptor name,
            // so it applies to any property of T with that name.
            RegisterComparer(member.Name, comparer);
        }

        /// <summary>
        /// Unregisters a previously registered custom comparer for the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property to remove the comparer for.</param>
        /// <returns>True if a comparer was removed; otherwise, false.</returns>
        public bool UnregisterComparer(string propertyName)
        {
            return _customComparers.Remove(propertyName);
        }

        /// <summary>
        /// Sets the default string comparer used when sorting string properties without 
        /// a custom comparer. Defaults to <see cref="NaturalStringComparer"/>.
        /// </summary>
        /// <param name="comparer">The comparer to use for string properties.</param>
        public void SetDefaultStringComparer(IComparer<string> comparer)
        {
            _defaultStringComparer = comparer
                ?? throw new ArgumentNullException(ela.jfo.fr());
        }

        // --- Public API ---

        /// <summary>
        /// Sorts the items by the specified property name in the given direction.
        /// </summary>
        /// <param name="propertyName">The name of the property to sort by.</param>
        /// <param name="direction">The sort direction (Ascending or Descending).</param>
        public void Sort(string propertyName, ListSortDirection direction = ListSortDirection.Ascending)
        {
            // The indexer gives null when T has no such property. That null becomes an
            // ArgumentException here, so the sort never runs.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(T))[propertyName]
                ?? throw new ArgumentException($"{ela.jfo.fs()}{propertyName}{ela.jfo.fT()}{typeof(T).Name}{ela.jfo.ft()}", ela.jfo.fR());

            ApplySortCore(prop, direction);
        }

        /// <summary>
        /// Sorts the items using a strongly-typed lambda expression to identify the property.
        /// </summary>
        /// <typeparam name="TProperty">The type of the property being sorted.</typeparam>
        /// <param name="property">The expression representing the property accessor (e.g. x => x.Name).</param>
        /// <param name="direction">The sort direction (Ascending or Descending).</param>
        public void Sort<TProperty>(Expression<Func<T, TProperty>> property, ListSortDirection direction = ListSortDirection.Ascending)
        {
            MemberInfo member = ExtractMember(property);
            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(T))[member.Name]
                ?? throw new ArgumentException($"{ela.jfo.fs()}{member.Name}{ela.jfo.fT()}{typeof(T).Name}{ela.jfo.ft()}", ela.jfo.fS());

            ApplySortCore(prop, direction);
        }

        /// <summary>
        /// Sorts the items by a specific PropertyDescriptor and direction.
        /// </summary>
        public void Sort(PropertyDescriptor prop, ListSortDirection direction)
        {
            ApplySortCore(prop, direction);
        }

        /// <summary>
        /// BindingList reports these members to bound grids so they can show and toggle the sort
        /// state.
        /// </summary>
        protected override bool SupportsSortingCore => true;
        protected override bool IsSortedCore => _isSorted;
        protected override ListSortDirection SortDirectionCore => _sortDirection;
        protected override PropertyDescriptor SortPropertyCore => _sortProperty;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            if (prop == null) throw new ArgumentNullException(ela.jfo.fU());

            // Nullable types are unwrapped so that int? uses the numeric branch. Individual values
            // can still be null at run time.
            Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
            bool hasCustomComparer = _customComparers.ContainsKey(prop.Name);
            bool isStringType = type == typeof(string);

            // Reject types that cannot be ordered
            if (!hasCustomComparer && !isStringType && !typeof(IComparable).IsAssignableFrom(type))
                return;

            // Sort state changes only after the type check passes. A property that cannot be
            // ordered returns silently and leaves the previous order and state as they were.
            _sortProperty = prop;
            _sortDirection = direction;

            // This is a snapshot, because Items is cleared below. OrderBy and OrderByDescending
            // are stable, so rows with equal keys keep their current relative order.
            var sortedList = this.Items.ToList();
            bool isAscending = direction == ListSortDirection.Ascending;

            IOrderedEnumerable<T> ordered;

            if (hasCustomComparer)
            {
                // Custom comparer takes full priority
                var comparer = _customComparers[prop.Name];
                // A registered comparer wins over every type-based branch below, including the
                // string and enum branches.
                ordered = isAscending
                    ? sortedList.OrderBy(i => prop.GetValue(i), comparer)
                    : sortedList.OrderByDescending(i => prop.GetValue(i), comparer);
            }
            else if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)
                  || type == typeof(int) || type == typeof(long) || type == typeof(short)
                  || type == typeof(byte) || type == typeof(sbyte)
                  || type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort))
            {
                var comparer = NumericValueComparer.Instance;
                ordered = isAscending
                    ? sortedList.OrderBy(i => prop.GetValue(i), comparer)
                    : sortedList.OrderByDescending(i => prop.GetValue(i), comparer);
            }
            else if (type == typeof(DateTime) || type == typeof(DateTimeOffset))
            {
                var comparer = DateTimeValueComparer.Instance;
                ordered = isAscending
                    ? sortedList.OrderBy(i => prop.GetValue(i), comparer)
                    : sortedList.OrderByDescending(i => prop.GetValue(i), comparer);
            }
            else if (isStringType)
            {
                var stringComparer = _defaultStringComparer;
                // A null string value reaches the comparer as null, so any comparer set through
                // SetDefaultStringComparer must accept null.
                ordered = isAscending
                    ? sortedList.OrderBy(i => prop.GetValue(i) as string, stringComparer)
                    : sortedList.OrderByDescending(i => prop.GetValue(i) as string, stringComparer);
            }
            else if (type == typeof(bool))
            {
                var comparer = Comparer<bool>.Default;
                // A null bool? is treated as false. Ascending order puts false and null rows
                // before true rows.
                ordered = isAscending
                    ? sortedList.OrderBy(i => (bool)(prop.GetValue(i) ?? false), comparer)
                    : sortedList.OrderByDescending(i => (bool)(prop.GetValue(i) ?? false), comparer);
            }
            else if (type.IsEnum)
            {
                // Enum : numeric ordering by underlying value
                var comparer = Comparer<long>.Default;
                // Enums sort by underlying value, not by name, and null counts as 0. For example,
                // an enum with A = 2 and B = 1 sorts B before A.
                ordered = isAscending
                    ? sortedList.OrderBy(i => Convert.ToInt64(prop.GetValue(i) ?? 0), comparer)
                    : sortedList.OrderByDescending(i => Convert.ToInt64(prop.GetValue(i) ?? 0), comparer);
            }
            else
            {
                // Last-resort: ordinal string comparison
                var comparer = StringComparer.Ordinal;
                // IComparable types not matched above, such as Guid or char, are ordered by their
                // text here. Null becomes an empty string, so it sorts first when ascending.
                ordered = isAscending
                    ? sortedList.OrderBy(i => prop.GetValue(i)?.ToString() ?? string.Empty, comparer)
                    : sortedList.OrderByDescending(i => prop.GetValue(i)?.ToString() ?? string.Empty, comparer);
            }

            // Materializing here runs every GetValue before the list is changed.
            var result = ordered.ToList();

            bool originalRaiseEvents = this.RaiseListChangedEvents;
            // Events are turned off so the bound grid does not redraw once per Add. A single Reset
            // is raised after the loop instead.
            this.RaiseListChangedEvents = false;
            try
            {
                this.ClearItems();
                foreach (var item in result)
                    this.Add(item);
            }
            finally
            {
                // The previous setting is restored even if an Add throws partway through.
                this.RaiseListChangedEvents = originalRaiseEvents;
            }

            _isSorted = true;
            // A Reset with index -1 tells bound controls to reread the whole list.
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // Only the sort state is cleared. The items stay in their last sorted order.
            _isSorted = false;
            _sortProperty = null;
            _sortDirection = ListSortDirection.Ascending;
        }

        // =====================================================================
        // Expression helpers
        // =====================================================================

        /// <summary>
        /// Unwraps a strongly-typed property access expression to retrieve the declared <see cref="MemberInfo"/>.
        /// Handles implicit conversions (e.g. int to object) automatically.
        /// </summary>
        private static MemberInfo ExtractMember<TProperty>(Expression<Func<T, TProperty>> expression)
        {
            Expression body = expression.Body;
            // A Convert node appears when the property is boxed or widened, for example x =>
            // (object)x.Id.
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;

            // For a chain like x => x.A.B, only B is returned, and it is then looked up on T. A
            // field also passes here, but the descriptor lookup in Sort then fails.
            if (body is MemberExpression member && member.Member is not null)
                return member.Member;

            throw new ArgumentException(ela.jfo.fu(), ela.jfo.fV());
        }

        // =====================================================================
        // Value converters
        // =====================================================================
        private static decimal ToDecimalSafe(object? value)
        {
            // Null and values that cannot be converted both map to 0.
            if (value is null) return 0m;
            try { return Convert.ToDecimal(value); }
            catch { return 0m; }
        }

        /// <summary>
        /// Null and any type other than DateTime or DateTimeOffset map to DateTime.MinValue. For
        /// DateTimeOffset, the offset is dropped.
        /// </summary>
        private static DateTime ToDateTimeSafe(object? value)
            => value switch
            {
                DateTime dt => dt,
                DateTimeOffset dto => dto.DateTime,
                null => DateTime.MinValue,
                _ => DateTime.MinValue
            };
    }
}
