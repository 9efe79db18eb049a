/*
 * Manages WhatsApp accounts through the injected IApiClient: listing them, connecting one from a
 * request, and disconnecting one by id. Each call is turned into a Result by the inherited
 * ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Messaging;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Messaging;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Services.Messaging;

public class WhatsAppAccountClient : BaseSdkClient, IWhatsAppAccountClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/messaging/whatsapp-accounts";

    public WhatsAppAccountClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<WhatsAppAccountDto>>> GetAllAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<WhatsAppAccountDto>>(BaseUrl, cancellationToken: cancellationToken));
    }

    public Task<Result<WhatsAppAccountDto>> ConnectAsync(ConnectWhatsAppAccountRequest request, CancellationToken cancellationToken = default)
    {
        // The connect route is written out in full and equals BaseUrl plus "/connect", so changing
        // BaseUrl would leave this call on the old path.
        return ExecuteApiCall(() => _apiClient.PostAsync<ConnectWhatsAppAccountRequest, WhatsAppAccountDto>("api/messaging/whatsapp-accounts/connect", request, cancellationToken));
    }

    public Task<Result<bool>> DisconnectAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // Disconnecting is a POST with an empty anonymous body, since the account id in the route
        // is the only input, and the bool reply becomes the Result value.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/disconnect", new { }, cancellationToken));
    }
}
