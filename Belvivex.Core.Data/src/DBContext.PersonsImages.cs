/*
 * Maps PersonsImages for EF Core: a filtered unique index, server-side defaults, and its
 * many-to-one link to Person.
 */
using Belvivex.Core.Data.Models;
using Belvivex.Core.Utilities;
using Microsoft.EntityFrameworkCore;

namespace Belvivex.Core.Data;

public partial class DBContext : DbContext
{
  private void OnModelCreatingPersonsImages(ModelBuilder modelBuilder)
  {
    modelBuilder.Entity<PersonsImages>(entity =>
    {
      // The filter limits uniqueness to default rows, so each person has at most one default image
      // but unlimited non-default ones.
      entity.HasIndex(e => new { e.PersonId, e.IsDefaultImage }, "UX_PersonsImages_PersonId_IsDefaultImage").IsUnique().HasFilter("([IsDefaultImage] = 1)");

      entity.Property(e => e.InsertServerDateTime).HasDefaultValueSql(SQLConstants.GETDATE);

      entity.Property(e => e.UniqueId).HasDefaultValueSql(SQLConstants.NEWID);

      entity.Property(e => e.UpdateVersion).HasDefaultValue(1);

      entity.HasOne(d => d.Person).WithMany(p => p.PersonsImages).HasConstraintName("UN_Persons_Images_PersonId");

    });
  }
}
