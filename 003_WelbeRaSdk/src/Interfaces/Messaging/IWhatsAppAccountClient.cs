using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Messaging;

namespace WelbeRa.Sdk.Interfaces.Messaging;

/// <summary>
/// Interface for WhatsApp business account management API operations.
/// </summary>
public interface IWhatsAppAccountClient
{
    /// <summary>
    /// Gets all WhatsApp business accounts for the current tenant.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>List of WhatsApp accounts</returns>
    Task<Result<List<WhatsAppAccountDto>>> GetAllAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Connects a WhatsApp business account.
    /// </summary>
    /// <param name="request">The connect request</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>The connected WhatsApp account</returns>
    Task<Result<WhatsAppAccountDto>> ConnectAsync(ConnectWhatsAppAccountRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Disconnects a WhatsApp business account.
    /// </summary>
    /// <param name="id">The account ID to disconnect</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <returns>True if successful</returns>
    Task<Result<bool>> DisconnectAsync(Guid id, CancellationToken cancellationToken = default);
}
