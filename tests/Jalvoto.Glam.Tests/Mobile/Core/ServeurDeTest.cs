/*
 * Runs a loopback HTTP server for tests. The constructor picks a port, starts the listener and
 * launches a background loop that takes one request at a time. For each request the loop reads the
 * body, records the path and body in Recus, then writes back the status, body and content type
 * that the supplied function returns for the method, path and body. Dispose closes the listener,
 * which ends the loop.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Jalvoto.Glam.Tests.Mobile.Core;

/// <summary>
/// A listener on 127.0.0.1 (free port) that answers each request with what the test's function
/// gives for its method, path and body, and keeps the bodies it received.
/// </summary>
sealed class ServeurDeTest : IDisposable
{
    readonly HttpListener _listener = new();
    readonly Func<string, string, string, (int statut, string corps, string type)> _reponse;
    public List<(string chemin, string corps)> Recus { get; } = [];
    public string Adresse { get; }

    public ServeurDeTest(Func<string, string, string, (int, string, string)> reponse)
    {
        _reponse = reponse;
        // Binding to port 0 lets the operating system choose a free port. The TCP listener is
        // stopped at once so that HttpListener can register that port in its prefix.
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        Adresse = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Adresse);
        _listener.Start();
        _ = Task.Run(Servir);
    }

    async Task Servir()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            // Closing the listener in Dispose makes the pending GetContextAsync throw, and the
            // loop then returns instead of faulting the task.
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            var corps = await new StreamReader(ctx.Request.InputStream).ReadToEndAsync();
            // The list is written on the background task while the test reads it, so the add is
            // made under a lock on the list itself.
            lock (Recus) Recus.Add((ctx.Request.Url!.AbsolutePath, corps));
            var (statut, reponse, type) = _reponse(ctx.Request.HttpMethod, ctx.Request.Url!.AbsolutePath, corps);
            ctx.Response.StatusCode = statut;
            ctx.Response.ContentType = type;
            // A null body from the function is sent as an empty response.
            var octets = Encoding.UTF8.GetBytes(reponse ?? "");
            await ctx.Response.OutputStream.WriteAsync(octets);
            ctx.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
