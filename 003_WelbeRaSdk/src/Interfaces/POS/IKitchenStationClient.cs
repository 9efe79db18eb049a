/*
 * Declares the SDK calls for kitchen stations: listing a branch's stations, fetching one by id,
 * and creating, updating and deleting stations, each returning its data in a Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Kitchen;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for kitchen stations management.
/// </summary>
public interface IKitchenStationClient
{
    /// <summary>
    /// activeOnly defaults to true, so a caller must pass false explicitly to include inactive
    /// stations.
    /// </summary>
    Task<Result<List<KitchenStationDto>>> GetByBranchAsync(
        Guid branchId,
        bool activeOnly = true,
        CancellationToken cancellationToken = default);

    Task<Result<KitchenStationDto>> GetByIdAsync(
        Guid stationId,
        CancellationToken cancellationToken = default);

    Task<Result<KitchenStationDto>> CreateAsync(
        CreateKitchenStationRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<KitchenStationDto>> UpdateAsync(
        Guid stationId,
        UpdateKitchenStationRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<bool>> DeleteAsync(
        Guid stationId,
        CancellationToken cancellationToken = default);
}
