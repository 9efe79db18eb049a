// Stand-in for MAUI's BlazorWebView platform control: a WebViewManager (the real one from
// Microsoft.AspNetCore.Components.WebView) whose "web view" is a browser tab. HTTP requests are
// answered through TryGetResponseContent; IPC messages travel over a WebSocket to bridge.js,
// which gives the page window.external.sendMessage/receiveMessage for blazor.webview.js.
using System.Net.WebSockets;
using System.Text;
using System.Threading.Channels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.Extensions.FileProviders;

namespace WelbeRa.Stubs.MauiHost;

/// <summary>One web view: the latest connected browser tab receives its messages.</summary>
public sealed class BrowserWebViewManager(IServiceProvider services, Uri baseUri, IFileProvider files, string hostPage)
    : WebViewManager(services, Microsoft.AspNetCore.Components.Dispatcher.CreateDefault(), baseUri, files, new JSComponentConfigurationStore(), hostPage)
{
    public const string BridgeScriptPath = "_host/bridge.js";
    private readonly Uri _baseUri = baseUri;
    private Channel<string> _outbox = Channel.CreateUnbounded<string>();

    protected override void NavigateCore(Uri absoluteUri) => _outbox.Writer.TryWrite("__host:navigate:" + absoluteUri);

    protected override void SendMessage(string message) => _outbox.Writer.TryWrite(message);

    /// <summary>Serves one request; the host page gets the bridge script in front of its own scripts.</summary>
    public bool TryServe(string relativeUrl, out int status, out string contentType, out byte[] body)
    {
        body = [];
        contentType = "text/plain";
        if (!TryGetResponseContent(new Uri(_baseUri, relativeUrl).ToString(), true, out status, out _, out var stream, out var headers))
            return false;
        using (var ms = new MemoryStream()) { stream.CopyTo(ms); body = ms.ToArray(); }
        contentType = headers.TryGetValue("Content-Type", out var ct) ? ct : contentType;
        if (contentType.StartsWith("text/html"))
        {
            var html = Encoding.UTF8.GetString(body);
            var at = html.IndexOf("<script", StringComparison.OrdinalIgnoreCase);
            var tag = $"<script src=\"{BridgeScriptPath}\"></script>\n";
            body = Encoding.UTF8.GetBytes(at < 0 ? html + tag : html.Insert(at, tag));
        }
        return true;
    }

    /// <summary>Carries messages both ways until the tab closes; a new tab takes over the view.</summary>
    public async Task RunAsync(WebSocket socket, CancellationToken ct)
    {
        var outbox = _outbox = Channel.CreateUnbounded<string>();
        var pump = Task.Run(async () =>
        {
            await foreach (var message in outbox.Reader.ReadAllAsync(ct))
                await socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, ct);
        }, ct);
        var buffer = new byte[64 * 1024];
        var text = new MemoryStream();
        while (socket.State == WebSocketState.Open && !ct.IsCancellationRequested)
        {
            var read = await socket.ReceiveAsync(buffer, ct);
            if (read.MessageType == WebSocketMessageType.Close) break;
            text.Write(buffer, 0, read.Count);
            if (!read.EndOfMessage) continue;
            var message = Encoding.UTF8.GetString(text.ToArray());
            text.SetLength(0);
            await Dispatcher.InvokeAsync(() => MessageReceived(_baseUri, message));
        }
        outbox.Writer.TryComplete();
        try { await pump; } catch (Exception) { }
    }

    public const string BridgeScript = """
        (() => {
          const socket = new WebSocket(`ws://${location.host}/_host/ws`);
          const waiting = [], listeners = [];
          socket.onopen = () => waiting.splice(0).forEach(m => socket.send(m));
          socket.onmessage = e => e.data.startsWith('__host:navigate:')
            ? location.assign(e.data.substring(16))
            : listeners.forEach(l => l(e.data));
          window.external.sendMessage = m => socket.readyState === 1 ? socket.send(m) : waiting.push(m);
          window.external.receiveMessage = l => listeners.push(l);
          // Like the platform web views, start Blazor when the host page leaves that to the host.
          addEventListener('DOMContentLoaded', () => {
            if (document.querySelector('script[src$="blazor.webview.js"][autostart="false"]')) Blazor.start();
          });
        })();
        """;
}
