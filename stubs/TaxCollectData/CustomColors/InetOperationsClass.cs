// Stand-in for TaxCollectData.Library.CustomColors.Tables.InetOperationsClass: the library's
// connectivity check (is the given server reachable).
using System.Net.Sockets;

namespace TaxCollectData.Library.CustomColors.Tables;

public static class InetOperationsClass
{
    /// <summary>True when the host of the URL accepts a TCP connection on its port within 3 seconds.</summary>
    public static async Task<bool> CheckConnectionAsync(string url)
    {
        if (string.IsNullOrWhiteSpace(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
            return false;
        try
        {
            using var client = new TcpClient();
            var connect = client.ConnectAsync(uri.Host, uri.Port);
            var finished = await Task.WhenAny(connect, Task.Delay(3000)).ConfigureAwait(false);
            return finished == connect && client.Connected;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
