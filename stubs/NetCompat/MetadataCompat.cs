// Compatibility stand-in for EF Core 5+ relational metadata members that EF Core 3.1 names otherwise:
// IIndex.GetDatabaseName() (3.1: GetName()) and IEntityType.GetViewName() (3.1 keeps a view mapping,
// made with ToView, as the table name plus a view definition annotation).
using Microsoft.EntityFrameworkCore.Metadata;

namespace Microsoft.EntityFrameworkCore;

public static class MetadataCompatExtensions
{
    public static string GetDatabaseName(this IIndex index) => index.GetName();

    public static string GetViewName(this IEntityType entityType)
        => entityType.FindAnnotation("Relational:ViewName")?.Value as string
           ?? (entityType.FindAnnotation("Relational:ViewDefinition") != null ? entityType.GetTableName() : null);
}
