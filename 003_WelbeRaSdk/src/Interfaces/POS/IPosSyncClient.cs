/*
 * Declares one call that sends a POS sync batch request and returns the batch result inside a
 * Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Sync;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IPosSyncClient
{
    Task<Result<PosSyncBatchResult>> SendBatchAsync(PosSyncBatchRequest request, CancellationToken cancellationToken = default);
}
