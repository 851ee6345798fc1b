/*
 * Fills a new instance of a model type from a dictionary of extracted row values by reflection,
 * and offers small accessors for reading single entries. MapToViewModel walks every public
 * property, looks for a usable value under three candidate keys, and hands it to SetPropertyValue.
 * SetPropertyValue converts the value to the property's type and swallows any failure, so a bad
 * value leaves that property at its default instead of stopping the row. The Get helpers read one
 * key and fall back to 0, null or a default when the entry is missing, null or DBNull.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Belvivex.App.Modules.ImportModule.Services;
using Microsoft.EntityFrameworkCore;
using ClosedXML.Excel;
using System.Reflection;

namespace Belvivex.App.Modules.ImportModule.Helpers
{
    public static class ExcelToGridHelper
    {
        /// <summary>
        /// تبدیل دیکشنری داده استخراج شده از اکسل به کلاس مدل‌نما (ViewModel)
        /// </summary>
        public static T MapToViewModel<T>(Dictionary<string, object> data) where T : new()
        {
            var model = new T();
            var type = typeof(T);

            foreach (var property in type.GetProperties())
            {
                // بررسی می‌شود که آیا برای این فیلد توسط سرویس مقداری استخراج شده است یا خیر
                string keyId = property.Name + "Id";
                string keyName = property.Name + "Name";

                // The keys are tried in priority order. For property Account with {"AccountId": 5,
                // "AccountName": "Cash"}, 5 is used, and "AccountName" is only consulted when
                // AccountId is missing, null or DBNull.
                if (data.TryGetValue(keyId, out var val) && val != null && val != DBNull.Value)
                {
                    SetPropertyValue(property, model, val);
                }
                else if (data.TryGetValue(keyName, out var nameVal) && nameVal != null && nameVal != DBNull.Value)
                {
                    SetPropertyValue(property, model, nameVal);
                }
                else if (data.TryGetValue(property.Name, out var directVal) && directVal != null && directVal != DBNull.Value)
                {
                    // زمانی که نام فیلد دقیقا برابر باشد
                    if (property.PropertyType == typeof(long) && directVal is string)
                        continue; // رد شدن در صورت متنی بودن

                    // Before this point, a string stored under the exact property name is skipped
                    // for long properties, leaving them at default. Other types receive the value
                    // as is.
                    SetPropertyValue(property, model, directVal);
                }
            }

            return model;
        }

        private static void SetPropertyValue<T>(PropertyInfo prop, T model, object val)
        {
            // Any exception from conversion or SetValue is swallowed, so the property keeps the
            // value it had after new T().
            try
            {
                // An empty string counts as no value. A non-nullable value type keeps its current
                // value, while a reference or Nullable property is set to null.
                if (val == null || val == DBNull.Value || string.IsNullOrEmpty(val.ToString()))
                {
                    if (prop.PropertyType.IsValueType && Nullable.GetUnderlyingType(prop.PropertyType) == null)
                        return;
                    prop.SetValue(model, null);
                    return;
                }

                // Nullable types are unwrapped, so an int? property goes through the
                // Convert.ToInt32 branch. The boxed int is accepted by SetValue.
                Type targetType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;

                if (targetType == typeof(string))
                {
                    prop.SetValue(model, val.ToString());
                }
                else if (targetType == typeof(int))
                {
                    prop.SetValue(model, Convert.ToInt32(val));
                }
                else if (targetType == typeof(long))
                {
                    prop.SetValue(model, Convert.ToInt64(val));
                }
                else if (targetType == typeof(decimal))
                {
                    prop.SetValue(model, Convert.ToDecimal(val));
                }
                else if (targetType == typeof(DateTime))
                {
                    prop.SetValue(model, Convert.ToDateTime(val));
                }
                else if (targetType == typeof(bool))
                {
                    if (val is string s)
                    {
                        // Only "1" or "true" in any case gives true for a string. For example,
                        // "yes" and "0" both give false without throwing. Non-string values go
                        // through Convert.ToBoolean.
                        prop.SetValue(model, s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase));
                    }
                    else
                    {
                        prop.SetValue(model, Convert.ToBoolean(val));
                    }
                }
                else
                {
                    // Unlisted types are assigned unconverted. A type mismatch makes SetValue
                    // throw, and the catch below ignores it.
                    prop.SetValue(model, val);
                }
            }
            catch
            {
                // حالت بدون انقطاع هندل شود
            }
        }

        /// <summary>
        /// توابع کمکی برای دسترسی به مقادیر ایمن
        /// </summary>
        public static long GetLong(Dictionary<string, object> dict, string key)
        {
            // Missing, null or DBNull gives 0. A non-numeric string still throws FormatException,
            // because nothing here catches it.
            return dict.TryGetValue(key, out var val) && val != null && val != DBNull.Value ? Convert.ToInt64(val) : 0;
        }

        public static long? GetLongNullable(Dictionary<string, object> dict, string key)
        {
            return dict.TryGetValue(key, out var val) && val != null && val != DBNull.Value ? Convert.ToInt64(val) : (long?)null;
        }

        public static decimal GetDecimal(Dictionary<string, object> dict, string key)
        {
            return dict.TryGetValue(key, out var val) && val != null && val != DBNull.Value ? Convert.ToDecimal(val) : 0;
        }

        public static string GetString(Dictionary<string, object> dict, string key, string defaultValue = "")
        {
            // If ToString returns null, the default is used as well.
            return dict.TryGetValue(key, out var val) && val != null && val != DBNull.Value ? (val.ToString() ?? defaultValue) : defaultValue;
        }
    }
}
