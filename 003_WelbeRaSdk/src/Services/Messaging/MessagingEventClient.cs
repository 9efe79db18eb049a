/*
 * Controls messaging events through the injected IApiClient: listing all events, asking the server
 * for a template for one purpose, and switching a purpose on or off. The MessagePurpose value is
 * written into the route, so each event is addressed by the enum's text form. Every call is turned
 * into a Result by the inherited ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Messaging;
using WelbeRa.Shared.Contracts.Enums.Messaging;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Messaging;
using Microsoft.Extensions.Logging;

namespace WelbeRa.Sdk.Services.Messaging;

public class MessagingEventClient : BaseSdkClient, IMessagingEventClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/messaging/events";

    public MessagingEventClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<List<MessagingEventDto>>> GetAllAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => _apiClient.GetAsync<List<MessagingEventDto>>(BaseUrl, cancellationToken: cancellationToken));
    }

    public Task<Result<MessageTemplateDto>> SubmitTemplateAsync(MessagePurpose purpose, CancellationToken cancellationToken = default)
    {
        // The POST carries an empty anonymous object as its body because the purpose in the route
        // is the only input. Interpolating the enum gives its member name, or its number for an
        // undefined value.
        return ExecuteApiCall(() => _apiClient.PostAsync<object, MessageTemplateDto>($"{BaseUrl}/{purpose}/template", new { }, cancellationToken));
    }

    public Task<Result<bool>> SetEnabledAsync(MessagePurpose purpose, bool isEnabled, CancellationToken cancellationToken = default)
    {
        // The flag travels in a request body sent by PUT rather than in the route, and the
        // server's bool reply becomes the Result value.
        var request = new SetMessagingEventEnabledRequest { IsEnabled = isEnabled };
        return ExecuteApiCall(() => _apiClient.PutAsync<SetMessagingEventEnabledRequest, bool>($"{BaseUrl}/{purpose}/enabled", request, cancellationToken));
    }
}
