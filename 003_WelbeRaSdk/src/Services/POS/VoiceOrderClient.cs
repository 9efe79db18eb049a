/*
 * Client for voice ordering under api/pos/voice-orders. It reads a status object and uploads
 * recorded audio as a multipart file to be parsed into an order draft. Both calls run through
 * ExecuteApiCall from BaseSdkClient and return Result values.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Common;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.VoiceOrders;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Voice order client. Audio uploads are sent as multipart files through
/// <see cref="IApiClient"/>.
/// </summary>
public class VoiceOrderClient : BaseSdkClient, IVoiceOrderClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/voice-orders";

    public VoiceOrderClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<VoiceOrderStatusDto>> GetStatusAsync(CancellationToken cancellationToken = default)
        => ExecuteApiCall(() => _apiClient.GetAsync<VoiceOrderStatusDto>($"{BaseUrl}/status", cancellationToken: cancellationToken));

    public Task<Result<VoiceOrderDraftDto>> ParseAsync(byte[] audio, string fileName, string contentType, CancellationToken cancellationToken = default)
        => ExecuteApiCall(async () =>
        {
            // The bytes go out under the form field name audio, with the caller's file name and
            // content type.
            var draft = await _apiClient.PostFileAsync<VoiceOrderDraftDto>($"{BaseUrl}/parse", "audio", fileName, contentType, audio, cancellationToken);
            // A missing draft is raised as an InvalidOperationException inside the lambda passed
            // to ExecuteApiCall rather than returned as null.
            return draft ?? throw new InvalidOperationException("API returned no draft");
        });
}
