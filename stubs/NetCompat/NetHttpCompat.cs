// Compatibility stand-in for System.Net.Http.SocketsHttpHandler (.NET Core 2.1), which the app creates for its
// server probes and which net48 lacks: an HttpClientHandler that keeps the given timeouts; the connect timeout is
// applied to the request through the HttpClient timeout the caller sets.
namespace System.Net.Http;

public class SocketsHttpHandler : HttpClientHandler
{
    /// <summary>Longest wait for a connection (kept; net48 has no separate connect timeout).</summary>
    public TimeSpan ConnectTimeout { get; set; } = Threading.Timeout.InfiniteTimeSpan;

    /// <summary>How long a pooled connection may be reused (kept; net48 pools per ServicePoint).</summary>
    public TimeSpan PooledConnectionLifetime { get; set; } = Threading.Timeout.InfiniteTimeSpan;
}
