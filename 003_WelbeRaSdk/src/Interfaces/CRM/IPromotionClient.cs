/*
 * Declares promotion-offer operations: a paged, filtered listing, the currently valid set, code
 * validation, create and update, separate activate and deactivate calls, and delete.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.Promotions;

namespace WelbeRa.Sdk.Interfaces.CRM;

public interface IPromotionClient
{
    /// <summary>
    /// Paging defaults to page 1 of 20. isActive, isPublic and searchTerm are nullable, so leaving
    /// them unset passes null for those filters.
    /// </summary>
    Task<Result<PaginatedList<PromotionOfferDto>>> GetAllAsync(int pageNumber = 1, int pageSize = 20, bool? isActive = null, bool? isPublic = null, string? searchTerm = null, CancellationToken cancellationToken = default);
    Task<Result<List<PromotionOfferDto>>> GetValidPromotionsAsync(CancellationToken cancellationToken = default);
    Task<Result<PromotionOfferDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Validation returns a PromotionValidationResult inside the Result wrapper, so the call's own
    /// outcome and the validation outcome travel in two layers.
    /// </summary>
    Task<Result<PromotionValidationResult>> ValidateCodeAsync(ValidatePromotionRequest request, CancellationToken cancellationToken = default);
    Task<Result<PromotionOfferDto>> CreateAsync(CreatePromotionOfferRequest request, CancellationToken cancellationToken = default);
    Task<Result<PromotionOfferDto>> UpdateAsync(Guid id, UpdatePromotionOfferRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Activation and deactivation are separate methods that take only the id, and both return the
    /// offer DTO.
    /// </summary>
    Task<Result<PromotionOfferDto>> ActivateAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<PromotionOfferDto>> DeactivateAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
}
