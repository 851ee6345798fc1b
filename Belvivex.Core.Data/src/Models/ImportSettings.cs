/*
 * Extends ImportSettings with source and file-limit fields; SourceName is declared non-nullable
 * yet stays null until set.
 */
using System;

namespace Belvivex.Core.Data.Models;

public partial class ImportSettings
{
    public string SourceName { get; set; } = null!;

    public string? AllowedExtensions { get; set; }

    public long? MaxFileSizeMb { get; set; }

    public string? RequiredSchema { get; set; }

    public string? Description { get; set; }
}
