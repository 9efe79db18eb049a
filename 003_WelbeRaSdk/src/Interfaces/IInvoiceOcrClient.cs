using WelbeRa.Shared.Contracts.Enums.Common;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.InvoiceOcr;

namespace WelbeRa.Sdk.Interfaces;

/// <summary>
/// Client interface for Invoice OCR operations
/// </summary>
public interface IInvoiceOcrClient
{
    /// <summary>
    /// Uploads a supplier invoice for OCR processing (Book Stock)
    /// </summary>
    Task<Result<InvoiceOcrJobDto>> UploadAsync(
        string fileName,
        string contentType,
        Stream fileStream,
        InvoiceOcrTargetType targetType = InvoiceOcrTargetType.BookStock,
        Guid? warehouseId = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets an OCR job by ID
    /// </summary>
    Task<Result<InvoiceOcrJobDto>> GetByIdAsync(Guid jobId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets a paginated list of OCR jobs
    /// </summary>
    Task<Result<PaginatedList<InvoiceOcrJobSummaryDto>>> GetListAsync(OcrJobFilterRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Triggers reprocessing of an OCR job
    /// </summary>
    Task<Result<InvoiceOcrJobDto>> ProcessAsync(Guid jobId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates the supplier match for an OCR job
    /// </summary>
    Task<Result<InvoiceOcrExtractedDataDto>> UpdateSupplierMatchAsync(Guid jobId, Guid supplierId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates a line item match to a product variant
    /// </summary>
    Task<Result<InvoiceOcrLineItemDto>> UpdateLineItemMatchAsync(Guid jobId, Guid lineItemId, Guid productVariantId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Excludes a line item from entry creation
    /// </summary>
    Task<Result<InvoiceOcrLineItemDto>> ExcludeLineItemAsync(Guid jobId, Guid lineItemId, string? reason = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Re-includes a previously excluded line item
    /// </summary>
    Task<Result<InvoiceOcrLineItemDto>> IncludeLineItemAsync(Guid jobId, Guid lineItemId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Confirms the OCR extraction results
    /// </summary>
    Task<Result<InvoiceOcrJobDto>> ConfirmAsync(Guid jobId, InvoiceOcrTargetType? targetType = null, Guid? warehouseId = null, CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates purchase invoice, entries, and payment from confirmed OCR data
    /// </summary>
    Task<Result<CreateEntriesFromOcrResult>> CreateEntriesAsync(Guid jobId, CreateEntriesFromOcrRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates a quick product and links it to the OCR line item
    /// </summary>
    Task<Result<InvoiceOcrLineItemDto>> CreateQuickProductAsync(Guid jobId, Guid lineItemId, CreateQuickProductFromOcrRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates a quick supplier from OCR data and links it to the job
    /// </summary>
    Task<Result<InvoiceOcrExtractedDataDto>> CreateQuickSupplierAsync(Guid jobId, CreateQuickSupplierFromOcrRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets product match suggestions for a given search term
    /// </summary>
    Task<Result<List<ProductMatchSuggestion>>> GetProductSuggestionsAsync(string searchTerm, Guid? supplierId = null, int maxResults = 10, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets supplier match suggestions for a given search term
    /// </summary>
    Task<Result<List<SupplierMatchSuggestion>>> GetSupplierSuggestionsAsync(string searchTerm, int maxResults = 10, CancellationToken cancellationToken = default);
}
