using WelbeRa.Shared.Contracts.Enums.Messaging;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Messaging;

namespace WelbeRa.Sdk.Interfaces.Messaging;

/// <summary>
/// Interface for messaging event management operations.
/// </summary>
public interface IMessagingEventClient
{
    /// <summary>
    /// Gets all messaging events for the current tenant.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>List of all messaging events</returns>
    Task<Result<List<MessagingEventDto>>> GetAllAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Submits a messaging event template for approval.
    /// </summary>
    /// <param name="purpose">The message purpose/event type</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>The submitted message template</returns>
    Task<Result<MessageTemplateDto>> SubmitTemplateAsync(MessagePurpose purpose, CancellationToken cancellationToken = default);

    /// <summary>
    /// Sets a messaging event as enabled or disabled.
    /// </summary>
    /// <param name="purpose">The message purpose/event type</param>
    /// <param name="isEnabled">Whether the event should be enabled</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>True if successful</returns>
    Task<Result<bool>> SetEnabledAsync(MessagePurpose purpose, bool isEnabled, CancellationToken cancellationToken = default);
}
