/*
 * Gets and updates a single receipt settings object. Neither call takes an id or a branch.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Printing;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IReceiptSettingsClient
{
    Task<Result<ReceiptSettingsDto>> GetAsync(CancellationToken cancellationToken = default);
    Task<Result<ReceiptSettingsDto>> UpdateAsync(UpdateReceiptSettingsRequest request, CancellationToken cancellationToken = default);
}
