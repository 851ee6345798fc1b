/*
 * Lets an enum stand in for a lookup table during import, turning incoming text codes into ids and
 * display strings. Each public method checks IsEnumSource, finds the enum type by name with
 * ResolveEnumType, and walks every value from Enum.GetValues, reading strings from it through
 * GetAttrDisplay. Resolve handles one code, GetAllCodes builds code-to-display pairs and
 * GetIdToDisplayMap builds id-to-display pairs. Nothing is cached, so each call reflects over the
 * type again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Belvivex.App.Modules.ImportModule.Services
{
    public static class EnumForeignKeyResolver
    {
        public static bool IsEnumSource(ForeignKeyConfig fk) => fk.IsEnumSource;

        /// <summary>
        /// Returns null when the config is not enum-backed, the code is blank, the type is missing
        /// or not an enum, or no member matches; otherwise the first matching member in
        /// Enum.GetValues order wins.
        /// </summary>
        public static (long Id, string DisplayValue)? Resolve(ForeignKeyConfig fk, string code)
        {
            if (!fk.IsEnumSource || string.IsNullOrWhiteSpace(code)) return null;
            var enumType = ResolveEnumType(fk.EnumType);
            if (enumType == null || !enumType.IsEnum) return null;

            // With the defaults the lookup reads the category attribute's Code and falls back to
            // the member name, and "Id" makes the display text the member name itself.
            var lookupAttr = fk.EnumLookupMember ?? "Code";
            var displayAttr = string.IsNullOrEmpty(fk.DisplayField) ? "Id" : fk.DisplayField;

            foreach (var val in Enum.GetValues(enumType))
            {
                var name        = Enum.GetName(enumType, val) ?? "";
                var attrCode    = GetAttrDisplay(val, lookupAttr) ?? name;
                var attrDisplay = GetAttrDisplay(val, displayAttr)  ?? name;

                // A member matches on any of four case-insensitive comparisons; for example,
                // Active with a category Code "A" matches input "a", "A", "active" or its
                // Description text.
                bool match =
                    string.Equals(name,        code, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(attrCode,    code, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(attrDisplay, code, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(GetAttrDisplay(val, "Description"), code, StringComparison.OrdinalIgnoreCase);

                if (match)
                {
                    // Get the actual ID value (may differ from enum int value)
                    long id = fk.EnumIdMember != null
                        ? ToId(GetAttrDisplay(val, fk.EnumIdMember), val)
                        : Convert.ToInt64(val);
                    return (id, attrDisplay);
                }
            }
            return null;
        }

        /// <summary>Returns dict of all code → display-value pairs for validation.</summary>
        public static Dictionary<string, string> GetAllCodes(ForeignKeyConfig fk)
        {
            // Keys ignore case, so codes that differ only in case are treated as one key.
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!fk.IsEnumSource) return result;
            var enumType = ResolveEnumType(fk.EnumType);
            if (enumType == null || !enumType.IsEnum) return result;

            var lookupAttr = fk.EnumLookupMember ?? "Code";
            var displayAttr = string.IsNullOrEmpty(fk.DisplayField) ? "Id" : fk.DisplayField;

            foreach (var val in Enum.GetValues(enumType))
            {
                var name        = Enum.GetName(enumType, val) ?? "";
                var attrCode    = GetAttrDisplay(val, lookupAttr)  ?? name;
                var attrDisplay = GetAttrDisplay(val, displayAttr) ?? name;
                // An existing key is never overwritten, so when two members share a code the
                // earlier member's display text is kept.
                if (!result.ContainsKey(attrCode))    result[attrCode]    = attrDisplay;
            }
            return result;
        }

        /// <summary>Maps ID (string) → display value for display in read-only controls.</summary>
        public static Dictionary<string, string> GetIdToDisplayMap(ForeignKeyConfig fk)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!fk.IsEnumSource) return result;
            var enumType = ResolveEnumType(fk.EnumType);
            if (enumType == null || !enumType.IsEnum) return result;

            var displayAttr = string.IsNullOrEmpty(fk.DisplayField) ? "Id" : fk.DisplayField;

            foreach (var val in Enum.GetValues(enumType))
            {
                // The id is derived exactly as Resolve derives it, so these keys match the Id
                // values that Resolve returns.
                string id = fk.EnumIdMember != null
                    ? ToId(GetAttrDisplay(val, fk.EnumIdMember), val).ToString()
                    : Convert.ToInt64(val).ToString();
                // Unlike Resolve, this falls back to val.ToString() rather than the name from
                // Enum.GetName when no display value is found.
                string display = GetAttrDisplay(val, displayAttr) ?? val.ToString() ?? "";
                if (!result.ContainsKey(id)) result[id] = display;
            }
            return result;
        }

        /// <summary>
        /// Null or non-numeric text is converted from the enum value's underlying number instead.
        /// </summary>
        private static long ToId(string? text, object enumVal) =>
            long.TryParse(text, out var n) ? n : Convert.ToInt64(enumVal);

        /// <summary>
        /// A name without an assembly qualifier can fail in Type.GetType, so loaded assemblies are
        /// scanned next; the first match wins, and assemblies not yet loaded are not searched.
        /// </summary>
        private static Type? ResolveEnumType(string? typeName)
        {
            if (string.IsNullOrWhiteSpace(typeName)) return null;
            var t = Type.GetType(typeName);
            if (t != null) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(typeName);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>
        /// Reads a string value from an enum member:
        ///   "Id"          → the enum member's name
        ///   "Code"        → the "Code" property of its category attribute, else the member's name
        ///   "Name"        → [Display(Name="…")]
        ///   "Description" → [Description("…")]
        /// </summary>
        private static string? GetAttrDisplay(object enumVal, string attrName)
        {
            if (string.IsNullOrEmpty(attrName)) return null;
            if (attrName.Equals("Id", StringComparison.OrdinalIgnoreCase))
                return enumVal.ToString();

            // A value with no single named member, such as an undefined number, yields no field
            // and therefore null.
            var field = enumVal.GetType().GetField(enumVal.ToString()!);
            if (field == null) return null;

            if (attrName.Equals("Code", StringComparison.OrdinalIgnoreCase))
            {
                // The attribute is matched only by its simple type name, and Code is read by
                // reflection; if that property is absent or not a string, the member name is
                // returned.
                var catAttr = field.GetCustomAttributes().FirstOrDefault(a => a.GetType().Name == "CategoryAttribute");
                if (catAttr != null)
                {
                    var prop = catAttr.GetType().GetProperty("Code");
                    var val  = prop?.GetValue(catAttr) as string;
                    if (val != null) return val;
                }
                return enumVal.ToString();
            }

            if (attrName.Equals("Name", StringComparison.OrdinalIgnoreCase))
            {
                var display = field.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>();
                if (display?.Name != null) return display.Name;
            }

            if (attrName.Equals("Description", StringComparison.OrdinalIgnoreCase))
            {
                var desc = field.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
                if (desc?.Description != null) return desc.Description;
            }

            return null;
        }
    }
}
