using ClosedXML.Excel;
using Belvivex.App.Modules.ImportModule.Services;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Belvivex.App.Modules.ImportModule.Services
{
    /// <summary>
    /// پیکربندی هر جدول از فایل JSON
    /// </summary>
    public class TableConfig
    {
        /// <summary>
        /// When the JSON leaves out a section, its list stays empty rather than null, so callers
        /// can loop over it directly.
        /// </summary>
        public List<ColumnConfig> Columns { get; set; } = new List<ColumnConfig>();
        public List<ForeignKeyConfig> ForeignKeys { get; set; } = new List<ForeignKeyConfig>();
        public List<DefaultValueConfig> DefaultValues { get; set; } = new List<DefaultValueConfig>();
    }

    /// <summary>
    /// پیکربندی ستون
    /// </summary>
    public class ColumnConfig
    {
        public string ExcelColumn { get; set; } = string.Empty;
        public string DatabaseField { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public bool IsRequired { get; set; } = false;
        public int? MaxLength { get; set; }
        public string DataType { get; set; } = string.Empty;
        public bool IsForeignKey { get; set; } = false;
        /// <summary>
        /// Help has no initializer, so unlike the other strings here it is null unless the JSON
        /// sets it.
        /// </summary>
        public string Help { get; set; }

        public string GetDisplayName()
        {
            // Falls back to ExcelColumn when DisplayName is null or empty, so every column still
            // has a label to show in messages.
            return string.IsNullOrEmpty(DisplayName) ? ExcelColumn : DisplayName;
        }
    }

    /// <summary>
    /// پیکربندی کلید خارجی
    /// </summary>
    public class ForeignKeyConfig
    {
        public string DatabaseField { get; set; } = string.Empty;
        public string ReferencedTable { get; set; } = string.Empty;
        public string LookupField { get; set; } = string.Empty;
        public string DisplayField { get; set; } = string.Empty;
        /// <summary>
        /// Used when the JSON gives no IdField or Schema.
        /// </summary>
        public string IdField { get; set; } = "Id";
        public string Schema { get; set; } = "dbo";
        
        /// <summary>
        /// Starts empty, so a key without test codes gives an empty list rather than null.
        /// </summary>
        public List<TestCode> TestCodes { get; set; } = new List<TestCode>();

        // --- فیلدهای پشتیبانی از Enum ---

        /// <summary>
        /// منبع داده: "Database" (پیش‌فرض) یا "Enum"
        /// </summary>
        public string Source { get; set; } = "Database";

        /// <summary>
        /// نام کامل نوع Enum (مثل Belvivex.Core.Services.Exports.IranCasConstants)
        /// </summary>
        public string EnumType { get; set; }

        /// <summary>
        /// نام پراپرتی Enum برای جستجو/مطابقت (معمولاً "Name" یا "Value")
        /// </summary>
        public string EnumLookupMember { get; set; } = "Value";

        /// <summary>
        /// نام پراپرتی Enum برای برگرداندن مقدار ID
        /// </summary>
        public string EnumIdMember { get; set; }

        /// <summary>
        /// آیا منبع Enum است؟
        /// </summary>
        public bool IsEnumSource => string.Equals(Source, "Enum", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// کد آزمایش
    /// </summary>
    public class TestCode
    {
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }
    
    /// <summary>
    /// مقدار پیش‌فرض برای فیلد
    /// </summary>
    public class DefaultValueConfig
    {
        public string DatabaseField { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
    }

    /// <summary>
    /// خطای اعتبارسنجی
    /// </summary>
    public class ValidationError
    {
        public int RowNumber { get; set; }
        public string ColumnName { get; set; } = string.Empty;
        public string ErrorMessage { get; set; } = string.Empty;
    }


}
