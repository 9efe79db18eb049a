/*
 * Checks that Result<T> survives a JSON round trip with web defaults, and that a hand-written
 * camelCase failure body maps onto IsSuccess, ErrorCode and Errors.
 */
using System.Text.Json;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Tests;

/// <summary>
/// Every SDK call reads the server's <see cref="Result{T}"/> envelope as camelCase JSON.
/// </summary>
public class ResultWireTests
{
    /// <summary>
    /// The Web defaults give camelCase names and case-insensitive matching.
    /// </summary>
    private static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web);

    [Fact]
    public void Envelope_round_trips_success_data_and_error_code()
    {
        var ok = JsonSerializer.Deserialize<Result<List<string>>>(
            JsonSerializer.Serialize(Result<List<string>>.Success(["a", "b"]), Web), Web)!;
        Assert.True(ok.IsSuccess);
        Assert.Equal(["a", "b"], ok.Data);

        var json = """{"isSuccess":false,"data":null,"errors":["No open day"],"errorCode":"NOT_FOUND"}""";
        var failed = JsonSerializer.Deserialize<Result<string>>(json, Web)!;
        Assert.False(failed.IsSuccess);
        Assert.Equal("NOT_FOUND", failed.ErrorCode);
        Assert.Equal("No open day", Assert.Single(failed.Errors));
    }
}
