/*
 * Declares the SDK calls for delivery zones in three groups: the zones themselves, area mappings
 * attached to a zone, and per-branch zone settings. Mapping and setting lookups are keyed by zone
 * id or branch id, while their deletes take the mapping or setting id directly. Adding mappings
 * and saving branch settings each have a single form and a bulk form, and the bulk forms return a
 * list.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Delivery;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IDeliveryZoneClient
{
    /// <summary>
    /// When the filter is omitted, the argument is null; the null! suppresses only the compiler
    /// warning.
    /// </summary>
    Task<Result<PaginatedList<DeliveryZoneDto>>> GetAllAsync(
        DeliveryZoneFilterRequest filter = null!,
        CancellationToken cancellationToken = default);

    Task<Result<List<DeliveryZoneDto>>> GetActiveAsync(
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryZoneDto>> GetByIdAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryZoneDto>> CreateAsync(
        CreateDeliveryZoneRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryZoneDto>> UpdateAsync(
        Guid id,
        UpdateDeliveryZoneRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<bool>> DeleteAsync(
        Guid id,
        CancellationToken cancellationToken = default);

    Task<Result<List<DeliveryZoneAreaMappingDto>>> GetAreaMappingsAsync(
        Guid zoneId,
        CancellationToken cancellationToken = default);

    Task<Result<DeliveryZoneAreaMappingDto>> AddAreaMappingAsync(
        Guid zoneId,
        CreateDeliveryZoneAreaMappingRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<List<DeliveryZoneAreaMappingDto>>> BulkAddAreaMappingsAsync(
        Guid zoneId,
        BulkCreateAreaMappingsRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<bool>> DeleteAreaMappingAsync(
        Guid mappingId,
        CancellationToken cancellationToken = default);

    // Branch Zone Settings

    Task<Result<List<BranchDeliveryZoneSettingDto>>> GetBranchSettingsAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);

    Task<Result<List<BranchDeliveryZoneSettingDto>>> GetBranchSettingsByZoneAsync(
        Guid zoneId,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Save takes no id argument, unlike UpdateAsync for zones, so this interface has no separate
    /// create and update calls for branch settings.
    /// </summary>
    Task<Result<BranchDeliveryZoneSettingDto>> SaveBranchSettingAsync(
        SaveBranchDeliveryZoneSettingRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<List<BranchDeliveryZoneSettingDto>>> BulkSaveBranchSettingsAsync(
        BulkSaveBranchZoneSettingsRequest request,
        CancellationToken cancellationToken = default);

    Task<Result<bool>> DeleteBranchSettingAsync(
        Guid settingId,
        CancellationToken cancellationToken = default);
}
