// Stand-in for TaxCollectData.Library.Properties.TaxProperties: the client's identity (memory id).
namespace TaxCollectData.Library.Properties;

public class TaxProperties
{
    public TaxProperties(string memoryId)
    {
        MemoryId = memoryId;
    }

    public string MemoryId { get; }
}
