/*
 * Reads SQL seed scripts compiled into the running assembly as manifest resources. It filters them
 * by resource name and by a six-digit version prefix, and returns the text of each newer script
 * sorted by that version so callers can run them in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Belvivex.App.Utilities.Data;

/// <summary>
/// Enumerates the seed scripts embedded inside this assembly whose
/// <c>NNNNNN_\*.sql</c> version prefix is newer than a given version,
/// in ascending version order.
/// </summary>
internal static class SqlSeedLoader
{
    private const string ResourcePrefix = "Belvivex.App.Resources.Sql.Seed.";

    private static readonly Regex VersionPattern = new(
        @"^(\d{6})_",
        RegexOptions.IgnoreCase | RegexOptions.Compiled);

    public sealed record SeedScript(int Version, string FileName, string Sql);

    public static IReadOnlyList<SeedScript> LoadNewer(int currentVersion)
    {
        var assembly = Assembly.GetExecutingAssembly();
        var found = new List<SeedScript>();

        foreach (var resource in assembly.GetManifestResourceNames())
        {
            if (!resource.StartsWith(ResourcePrefix, StringComparison.Ordinal) ||
                !resource.EndsWith(".sql", StringComparison.OrdinalIgnoreCase))
                continue;

            // Strips the namespace prefix. For example, resource
            // Belvivex.App.Resources.Sql.Seed.000012_users.sql gives 000012_users.sql and version
            // 12, which is kept only when currentVersion is 11 or lower.
            var fileName = resource[ResourcePrefix.Length..];
            var match = VersionPattern.Match(fileName);
            if (!match.Success)
                continue;

            var version = int.Parse(match.Groups[1].Value);
            if (version <= currentVersion)
                continue;

            using var stream = assembly.GetManifestResourceStream(resource);
            if (stream == null)
                continue;
            using var reader = new StreamReader(stream);
            found.Add(new SeedScript(version, fileName, reader.ReadToEnd()));
        }

        // OrderBy is stable, so scripts sharing a version keep their resource enumeration order.
        return found.OrderBy(static s => s.Version).ToList();
    }
}
