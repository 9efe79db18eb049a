using System.Net;
using System.Net.Sockets;
using System.Text;
using WelbeRa.Sdk;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Services.POS;

namespace WelbeRa.Tests;

/// <summary>
/// The SDK's ApiClient under real SDK clients, over an in-process handler that plays the server.
/// </summary>
public class ApiClientTests
{
    private sealed class Server(HttpStatusCode status, string body) : HttpMessageHandler
    {
        public Uri? LastUri { get; private set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            LastUri = request.RequestUri;
            return Task.FromResult(new HttpResponseMessage(status)
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json")
            });
        }
    }

    private static ApiClient Client(HttpMessageHandler handler, string baseUrl = "http://api.test/") =>
        new(new HttpClient(handler) { BaseAddress = new Uri(baseUrl) });

    [Fact]
    public async Task Bare_reply_becomes_data_and_404_becomes_NOT_FOUND()
    {
        var ok = new Server(HttpStatusCode.OK, """{"id":"6f0c7f58-5f46-4b8a-9a39-2b7fa3f1c001","code":"CASH","name":"Cash"}""");
        var found = await new PaymentMethodClient(Client(ok)).GetByCodeAsync("CASH");
        Assert.True(found.IsSuccess);
        Assert.Equal("Cash", found.Data!.Name);
        Assert.Equal("/api/pos/payment-methods/by-code/CASH", ok.LastUri!.AbsolutePath);

        var missing = new Server(HttpStatusCode.NotFound, """{"code":"NOT_FOUND","message":"No such method"}""");
        var notFound = await new PaymentMethodClient(Client(missing)).GetByCodeAsync("CHEQUE");
        Assert.False(notFound.IsSuccess);
        Assert.Equal("NOT_FOUND", notFound.ErrorCode);
    }

    [Fact]
    public async Task Unauthorized_throws_and_raises_authentication_failed()
    {
        var api = Client(new Server(HttpStatusCode.Unauthorized, ""));
        var raised = false;
        api.OnAuthenticationFailed += () => raised = true;
        await Assert.ThrowsAsync<ApiAuthenticationException>(() => new PaymentMethodClient(api).GetByCodeAsync("CASH"));
        Assert.True(raised);
    }

    [Fact]
    public async Task Refused_connection_gives_the_NetworkError_code()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        var result = await new ShiftClient(Client(new SocketsHttpHandler(), $"http://127.0.0.1:{port}/"))
            .GetActiveShiftAsync(Guid.NewGuid());
        Assert.False(result.IsSuccess);
        Assert.Equal("NetworkError", result.ErrorCode);
    }

    [Fact]
    public async Task Query_object_reaches_the_wire_as_the_query_string()
    {
        var server = new Server(HttpStatusCode.OK, """{"isSuccess":true,"data":[]}""");
        var branchId = Guid.NewGuid();
        var shifts = await new ShiftClient(Client(server)).GetByBranchAsync(branchId, new DateTime(2026, 12, 1), null, activeOnly: true);
        Assert.True(shifts.IsSuccess);
        var query = server.LastUri!.Query;
        Assert.Contains("fromDate=2026-12-01", query);
        Assert.Contains("activeOnly=true", query);
        Assert.DoesNotContain("toDate", query);
    }
}
