/*
 * Adds a non-nullable Name to SeedHistory; it stays null until assigned.
 */
namespace Belvivex.Core.Data.Models;

public partial class SeedHistory
{
    public string Name { get; set; } = null!;
}
