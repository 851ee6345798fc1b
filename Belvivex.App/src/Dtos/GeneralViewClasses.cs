/*
 * Holds the small lookup shapes that forms bind to lists and combo boxes. Most carry a numeric id
 * with a name, some add a code and description, and a few are key/value pairs. Only
 * ComboBoxItemDto has behaviour: its text is what a list shows.
 */
using Belvivex.Core.Utilities;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Belvivex.App.Dtos
{
    public class OperationTypeDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    public class WarehouseDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    public class PeriodTypeDto
    {
        /// <summary>
        /// Key and Value are init-only, so a period type is fixed once its initializer has run.
        /// </summary>
        public string Key { get; init; } = string.Empty;
        public string Value { get; init; } = string.Empty;
    }

    public class ProductDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    public class SettlementOperationTypeDto
    {
        /// <summary>
        /// Both members are required, so an object initializer that leaves out Key or Value does
        /// not compile.
        /// </summary>
        public required string Key { get; set; }
        public required string Value { get; set; }
    }

    public class PriceTypeDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    public class CheckStatusDto
    {
        public long Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; }
    }

    public class CheckRecRegistrationStatusDto
    {
        public long Id { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    public class CheckTypeDto
    {
        public long Id { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    /// <summary>
    /// Unlike the other coded lookups here, this id is an int rather than a long.
    /// </summary>
    public class CheckFormatDto
    {
        public int Id { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    public class GenderDto
    {
        public long Id { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    public class CreditControlTypeDto
    {
        public long Id { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    public class ProvinceDto
    {
        public long Id { get; set; }
        public string Name { get; set; } = string.Empty;
    }

    /// <summary>
    /// Pairs a display text with an arbitrary value of any type, so a combo box can show a label
    /// while code reads back the value.
    /// </summary>
    public class ComboBoxItemDto
    {
        public string Text { get; set; } = string.Empty;
        public object Value { get; set; }

        /// <summary>
        /// Controls that show items through ToString display Text; an empty Text shows as a blank
        /// entry rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Every field, including ReleaseDate and FileSize, is kept as preformatted text and never
    /// parsed here.
    /// </summary>
    public class UpdateVersionListItem
    {
        public string Version { get; set; } = string.Empty;
        public bool IsMandatory { get; set; }
        public string ReleaseDate { get; set; } = string.Empty;
        public string FileSize { get; set; } = string.Empty;
    }

    /// <summary>
    /// Pairs a numeric threshold with the label shown for it.
    /// </summary>
    public sealed class ThresholdDto
    {
        public int Value { get; set; }
        public string Text { get; set; } = string.Empty;
    }
}
