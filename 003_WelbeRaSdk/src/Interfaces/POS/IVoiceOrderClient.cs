/*
 * Reports the voice-ordering status and parses an audio payload, given with its file name and
 * content type, into a draft order.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.VoiceOrders;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IVoiceOrderClient
{
    Task<Result<VoiceOrderStatusDto>> GetStatusAsync(CancellationToken cancellationToken = default);
    Task<Result<VoiceOrderDraftDto>> ParseAsync(byte[] audio, string fileName, string contentType, CancellationToken cancellationToken = default);
}
