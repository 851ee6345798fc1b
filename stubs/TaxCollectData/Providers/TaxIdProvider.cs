// Stand-in for TaxCollectData.Library.Providers.TaxIdProvider: builds the 22-character tax id
// (memory id, day of issue and serial in hex, Verhoeff check digit) as the server's format sets it.
using System.Text;
using TaxCollectData.Library.Abstraction.Providers;
using TaxCollectData.Library.Algorithms;

namespace TaxCollectData.Library.Providers;

public class TaxIdProvider : ITaxIdProvider
{
    private readonly VerhoeffAlgorithm _verhoeff;

    public TaxIdProvider(VerhoeffAlgorithm verhoeff)
    {
        _verhoeff = verhoeff;
    }

    public string GenerateTaxId(string memoryId, long serial, DateTime createDate)
    {
        if (string.IsNullOrWhiteSpace(memoryId) || memoryId.Length != 6)
            throw new ArgumentException("Memory id must be 6 characters.", nameof(memoryId));
        long days = (long)(createDate.Date - new DateTime(1970, 1, 1)).TotalDays;
        string hexTime = days.ToString("X").PadLeft(5, '0');
        string hexSerial = serial.ToString("X").PadLeft(10, '0');

        var decimalMemory = new StringBuilder();
        foreach (char ch in memoryId.ToUpperInvariant())
            decimalMemory.Append(char.IsDigit(ch) ? ch.ToString() : ((int)ch).ToString());
        string data = decimalMemory + days.ToString().PadLeft(6, '0') + serial.ToString().PadLeft(12, '0');
        int check = _verhoeff.Generate(data);
        return (memoryId + hexTime + hexSerial + check).ToUpperInvariant();
    }
}
