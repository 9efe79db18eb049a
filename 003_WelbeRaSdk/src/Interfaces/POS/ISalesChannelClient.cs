/*
 * Declares calls for sales channels: listing all of them, creating one, and updating or deleting
 * one by id. Deletion reports a boolean inside its Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.SalesChannels;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface ISalesChannelClient
{
    Task<Result<List<SalesChannelDto>>> GetAllAsync(CancellationToken cancellationToken = default);
    Task<Result<SalesChannelDto>> CreateAsync(CreateSalesChannelRequest request, CancellationToken cancellationToken = default);
    Task<Result<SalesChannelDto>> UpdateAsync(Guid id, UpdateSalesChannelRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
}
