/*
 * Opens a modal selection dialog over a set of items and returns the chosen item, or null when the
 * dialog does not end with OK. The query and in-memory overloads build a FrmSelector from the
 * caller's selectors and await it through FormDialogHelper. The DbContext overload starts from the
 * context's set for T and applies an optional filter. It fills any missing display, code or sort
 * selector from conventionally named properties found by reflection, then forwards to the query
 * overload. BuildStrExpr yields a text selector that gives an empty string for null or for no
 * match, and BuildObjExpr yields a boxed sort key.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Belvivex.App.Utilities.Helpers;

namespace Belvivex.App.Forms.Common.Selector;

/// <summary>
/// خدمة مركزية لإظهار الشاشات المنبثقة العامة للاختيار من الكيانات.
/// </summary>
public static class SelectorService
{
    /// <summary>
    /// فتح شاشة اختيار عامة بشكل غير متزامن.
    /// </summary>
    public static async Task<T?> ShowSelectorAsync<T>(
        IQueryable<T> query, 
        string title, 
        Expression<Func<T, string>> displayMember, 
        Expression<Func<T, string>>? valueMember = null, 
        Expression<Func<T, object>>? orderBy = null,
        bool descending = false,
        List<ExtraProperty<T>>? additionalProperties = null,
        Size? formSize = null,
        Form? owner = null) where T : class
    {
        var frm = new FrmSelector<T>(query, title, displayMember, valueMember, orderBy, descending, additionalProperties, formSize);
        
        var result = await FormDialogHelper.ShowDialogAsync(frm, owner);
        
        // SelectedItem is read only after an OK result, so any other dialog result gives null.
        return result == DialogResult.OK ? frm.SelectedItem : null;
    }

    /// <summary>
    /// فتح شاشة اختيار عامة لقائمة بسيطة بشكل غير متزامن.
    /// </summary>
    public static async Task<T?> ShowSelectorAsync<T>(
        IEnumerable<T> items,
        string title,
        Func<T, string> displayMember,
        Func<T, string>? valueMember = null,
        Func<T, object>? orderBy = null,
        bool descending = false,
        List<ExtraProperty<T>>? additionalProperties = null,
        Size? formSize = null,
        Form? owner = null) where T : class
    {
        var frm = new FrmSelector<T>(items, title, displayMember, valueMember, orderBy, descending, additionalProperties, formSize);

        var result = await FormDialogHelper.ShowDialogAsync(frm, owner);

        // As in the query overload, only an OK result returns the form's selected item.
        return result == DialogResult.OK ? frm.SelectedItem : null;
    }

    /// <summary>
    /// فتح شاشة اختيار لقاعدة بيانات (تلقائي) بشكل غير متزامن.
    /// </summary>
    public static Task<T?> ShowSelectorAsync<T>(
        DbContext context,
        string title,
        Expression<Func<T, bool>>? filter = null,
        Expression<Func<T, string>>? customDisplay = null,
        Expression<Func<T, string>>? customCode = null,
        Expression<Func<T, object>>? orderBy = null,
        bool descending = false,
        List<ExtraProperty<T>>? additionalProperties = null,
        Size? formSize = null) where T : class
    {
        // Filtering is added to the query before it reaches the form, so only matching rows are
        // offered.
        var q = context.Set<T>().AsQueryable();
        if (filter != null) 
            q = q.Where(filter);

        // For an entity with ItemName and Code properties, the display text comes from ItemName
        // and the code from Code.
        var dm = customDisplay ?? BuildStrExpr<T>("Name", "AccountName", "ItemName", "Title");
        // If T has none of these names, the code selector returns an empty string for every row.
        var vm = customCode ?? BuildStrExpr<T>("Code", "ItemCode", "AccountCode", "Id");
        // Example: if T declares Name before Code, rows are ordered by Name even though Code is
        // listed first.
        var ob = orderBy ?? BuildObjExpr<T>("Code", "ItemCode", "Name", "ItemName");
        
        // No owner is passed here, so the query overload's default of null is used.
        return ShowSelectorAsync(q, title, dm, vm, ob, descending, additionalProperties, formSize);
    }

    private static Expression<Func<T, string>> BuildStrExpr<T>(params string[] propertyNames)
    {
        var param = Expression.Parameter(typeof(T), "e");
        // Matching follows the order of the names passed, not the reflection order of T's
        // properties, so if T has both Name and Title, Name is used.
        var prop = propertyNames.Select(pn => typeof(T).GetProperties().FirstOrDefault(p => string.Equals(p.Name, pn, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(p => p != null);
        
        if (prop != null)
        {
            var propExpr = Expression.Property(param, prop);
            if (prop.PropertyType == typeof(string))
            {
                // A null string value becomes an empty string.
                return Expression.Lambda<Func<T, string>>(
                    Expression.Condition(
                        Expression.NotEqual(propExpr, Expression.Constant(null, typeof(string))),
                        propExpr,
                        Expression.Constant(string.Empty, typeof(string))
                    ), param);
            }
            else if (prop.PropertyType.IsValueType)
            {
                // يدعم النوع القابل للخلو (Nullable value type) أو النوع الثابت
                if (Nullable.GetUnderlyingType(prop.PropertyType) != null)
                {
                    // Nullable<int> is used only to take the HasValue and Value member names,
                    // which are the same for every nullable type.
                    var hasValue = Expression.Property(propExpr, nameof(Nullable<int>.HasValue));
                    // Value is read only on the branch where HasValue is true, so an empty
                    // nullable maps to an empty string instead of throwing.
                    var valueExpr = Expression.Call(Expression.Property(propExpr, nameof(Nullable<int>.Value)), nameof(object.ToString), Type.EmptyTypes);
                    return Expression.Lambda<Func<T, string>>(
                        Expression.Condition(hasValue, valueExpr, Expression.Constant(string.Empty, typeof(string))), param);
                }
                else
                {
                    // A plain value type always has a value, so it is converted directly; for
                    // example, an int Id of 42 gives "42".
                    return Expression.Lambda<Func<T, string>>(Expression.Call(propExpr, nameof(object.ToString), Type.EmptyTypes), param);
                }
            }
            else
            {
                // Other reference types are compared with null typed as the property's own type
                // before ToString is called.
                var notNull = Expression.NotEqual(propExpr, Expression.Constant(null, prop.PropertyType));
                var convert = Expression.Call(propExpr, nameof(object.ToString), Type.EmptyTypes);
                return Expression.Lambda<Func<T, string>>(
                    Expression.Condition(notNull, convert, Expression.Constant(string.Empty, typeof(string))), param);
            }
        }
        
        // With no matching property, every row maps to an empty string.
        return Expression.Lambda<Func<T, string>>(Expression.Constant(string.Empty, typeof(string)), param);
    }

    private static Expression<Func<T, object>> BuildObjExpr<T>(params string[] propertyNames)
    {
        var param = Expression.Parameter(typeof(T), "e");
        // Here the first property of T that matches any name wins, whatever order
        // the names are given in.
        var prop = typeof(T).GetProperties().FirstOrDefault(p => propertyNames.Any(pn => string.Equals(p.Name, pn, StringComparison.OrdinalIgnoreCase)));
        
        if (prop != null)
        {
            // Convert boxes value-type keys so the lambda fits Func<T, object>.
            return Expression.Lambda<Func<T, object>>(Expression.Convert(Expression.Property(param, prop), typeof(object)), param);
        }
        
        // With no matching name, the first property returned by reflection becomes the sort key.
        var firstProp = typeof(T).GetProperties().FirstOrDefault();
        if (firstProp != null)
        {
            return Expression.Lambda<Func<T, object>>(Expression.Convert(Expression.Property(param, firstProp), typeof(object)), param);
        }

        // If T has no public properties, the entity itself, cast to object, is the key.
        return Expression.Lambda<Func<T, object>>(Expression.Convert(param, typeof(object)), param);
    }
}
