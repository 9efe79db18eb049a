/*
 * Works with invoice OCR jobs through the Web API. It covers uploading a file to create a job,
 * reading one job or a filtered page of them, processing, matching or excluding the supplier and
 * line items, confirming, and creating entries, products and suppliers from a job. Each method
 * builds a route under BaseUrl from the job and line item ids, sends it through IApiClient and
 * wraps the reply in a Result. A not-found reply becomes a fixed message naming the job or line
 * item, and other API errors pass on the exception message. Two lookups search products and
 * suppliers by a search term.
 */
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Contracts.Enums.Common;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.InvoiceOcr;

namespace WelbeRa.Sdk.Services;

/// <summary>
/// Client for invoice OCR operations via the Web API
/// </summary>
public class InvoiceOcrClient : IInvoiceOcrClient
{
    private readonly IApiClient _apiClient;
    private readonly IPlatformContext _platformContext;
    /// <summary>
    /// Route prefix for every endpoint in this client; each method appends the job id, line item id
    /// or action segment to it.
    /// </summary>
    private const string BaseUrl = "api/invoice-ocr";

    public InvoiceOcrClient(IApiClient apiClient, IPlatformContext platformContext)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
        _platformContext = platformContext ?? throw new ArgumentNullException(nameof(platformContext));
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrJobDto>> UploadAsync(
        string fileName,
        string contentType,
        Stream fileStream,
        InvoiceOcrTargetType targetType = InvoiceOcrTargetType.StockInOnly,
        Guid? warehouseId = null,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // targetType is always sent, formatted by the enum's ToString, while warehouseId is
            // added only when supplied. With both set, the query reads
            // "targetType=StockInOnly&warehouseId=<guid>".
            var queryParams = new List<string> { $"targetType={targetType}" };
            if (warehouseId.HasValue)
            {
                queryParams.Add($"warehouseId={warehouseId.Value}");
            }

            var queryString = string.Join("&", queryParams);

            var result = await UploadMultipartAsync<InvoiceOcrJobDto>(
                $"{BaseUrl}/upload?{queryString}",
                fileName,
                contentType,
                fileStream,
                cancellationToken);

            return Result<InvoiceOcrJobDto>.Success(result);
        }
        catch (ApiValidationException ex)
        {
            return Result<InvoiceOcrJobDto>.Failure(ex.Message);
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrJobDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrJobDto>> GetByIdAsync(
        Guid jobId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The token is passed by name because the second parameter of GetAsync takes query
            // values, as the list and suggestion calls show, and this lookup has none.
            var result = await _apiClient.GetAsync<InvoiceOcrJobDto>(
                $"{BaseUrl}/{jobId}",
                cancellationToken: cancellationToken);

            return Result<InvoiceOcrJobDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            // A missing job yields a fixed message instead of the server's text. This catch sits
            // before the ApiException catch, so the not-found case is handled first.
            return Result<InvoiceOcrJobDto>.Failure("OCR job not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrJobDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<PaginatedList<InvoiceOcrJobSummaryDto>>> GetListAsync(
        OcrJobFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The filter request fills the query slot of GetAsync, the same slot the suggestion
            // lookups fill with anonymous objects, and no body is sent.
            var result = await _apiClient.GetAsync<PaginatedList<InvoiceOcrJobSummaryDto>>(
                BaseUrl,
                request,
                cancellationToken);

            return Result<PaginatedList<InvoiceOcrJobSummaryDto>>.Success(result);
        }
        catch (ApiException ex)
        {
            return Result<PaginatedList<InvoiceOcrJobSummaryDto>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrJobDto>> ProcessAsync(
        Guid jobId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Processing needs only the job id from the route, so an empty anonymous object is
            // posted as the body. The reply is read as the job.
            var result = await _apiClient.PostAsync<object, InvoiceOcrJobDto>(
                $"{BaseUrl}/{jobId}/process",
                new { },
                cancellationToken);

            return Result<InvoiceOcrJobDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<InvoiceOcrJobDto>.Failure("OCR job not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrJobDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrExtractedDataDto>> UpdateSupplierMatchAsync(
        Guid jobId,
        Guid supplierId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The chosen supplier id is wrapped in a request body. The reply is the job's
            // extracted data, not the whole job.
            var request = new UpdateOcrSupplierMatchRequest { SupplierId = supplierId };
            var result = await _apiClient.PutAsync<UpdateOcrSupplierMatchRequest, InvoiceOcrExtractedDataDto>(
                $"{BaseUrl}/{jobId}/supplier",
                request,
                cancellationToken);

            return Result<InvoiceOcrExtractedDataDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<InvoiceOcrExtractedDataDto>.Failure("OCR job not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrExtractedDataDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrLineItemDto>> UpdateLineItemMatchAsync(
        Guid jobId,
        Guid lineItemId,
        Guid productVariantId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The route names both the job and the line item, and a not-found reply is reported
            // against the line item rather than the job.
            var request = new UpdateOcrLineItemMatchRequest { ProductVariantId = productVariantId };
            var result = await _apiClient.PutAsync<UpdateOcrLineItemMatchRequest, InvoiceOcrLineItemDto>(
                $"{BaseUrl}/{jobId}/lines/{lineItemId}",
                request,
                cancellationToken);

            return Result<InvoiceOcrLineItemDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<InvoiceOcrLineItemDto>.Failure("Line item not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrLineItemDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrLineItemDto>> ExcludeLineItemAsync(
        Guid jobId,
        Guid lineItemId,
        string? reason = null,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // reason is optional and goes in the body as null when the caller gives none.
            var request = new ExcludeOcrLineItemRequest { Reason = reason };
            var result = await _apiClient.PutAsync<ExcludeOcrLineItemRequest, InvoiceOcrLineItemDto>(
                $"{BaseUrl}/{jobId}/lines/{lineItemId}/exclude",
                request,
                cancellationToken);

            return Result<InvoiceOcrLineItemDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<InvoiceOcrLineItemDto>.Failure("Line item not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrLineItemDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrLineItemDto>> IncludeLineItemAsync(
        Guid jobId,
        Guid lineItemId,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Uses the same route shape as the exclude call but ends in include, and sends an
            // empty body because there is no reason to carry.
            var result = await _apiClient.PutAsync<object, InvoiceOcrLineItemDto>(
                $"{BaseUrl}/{jobId}/lines/{lineItemId}/include",
                new { },
                cancellationToken);

            return Result<InvoiceOcrLineItemDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<InvoiceOcrLineItemDto>.Failure("Line item not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrLineItemDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrJobDto>> ConfirmAsync(
        Guid jobId,
        InvoiceOcrTargetType? targetType = null,
        Guid? warehouseId = null,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Unlike UploadAsync, both values are optional here, so the list can stay empty.
            var queryParams = new List<string>();
            if (targetType.HasValue)
            {
                queryParams.Add($"targetType={targetType.Value}");
            }
            if (warehouseId.HasValue)
            {
                queryParams.Add($"warehouseId={warehouseId.Value}");
            }

            // The question mark is added only when at least one value exists. With neither value
            // the route ends in "/confirm", and with only a warehouse id it ends in
            // "/confirm?warehouseId=<guid>".
            var queryString = queryParams.Any() ? "?" + string.Join("&", queryParams) : "";

            var result = await _apiClient.PostAsync<object, InvoiceOcrJobDto>(
                $"{BaseUrl}/{jobId}/confirm{queryString}",
                new { },
                cancellationToken);

            return Result<InvoiceOcrJobDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<InvoiceOcrJobDto>.Failure("OCR job not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrJobDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<CreateEntriesFromOcrResult>> CreateEntriesAsync(
        Guid jobId,
        CreateEntriesFromOcrRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The caller's request is sent as the body, and the server's result of creating
            // entries from the job is returned as it is.
            var result = await _apiClient.PostAsync<CreateEntriesFromOcrRequest, CreateEntriesFromOcrResult>(
                $"{BaseUrl}/{jobId}/create-entries",
                request,
                cancellationToken);

            return Result<CreateEntriesFromOcrResult>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<CreateEntriesFromOcrResult>.Failure("OCR job not found");
        }
        catch (ApiException ex)
        {
            return Result<CreateEntriesFromOcrResult>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrLineItemDto>> CreateQuickProductAsync(
        Guid jobId,
        Guid lineItemId,
        CreateQuickProductFromOcrRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // A product is created from one line item, and the reply is read as that line item
            // rather than as the new product.
            var result = await _apiClient.PostAsync<CreateQuickProductFromOcrRequest, InvoiceOcrLineItemDto>(
                $"{BaseUrl}/{jobId}/lines/{lineItemId}/create-product",
                request,
                cancellationToken);

            return Result<InvoiceOcrLineItemDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<InvoiceOcrLineItemDto>.Failure("Line item not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrLineItemDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<InvoiceOcrExtractedDataDto>> CreateQuickSupplierAsync(
        Guid jobId,
        CreateQuickSupplierFromOcrRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Mirrors the quick product call at job level, and the reply is the job's extracted
            // data.
            var result = await _apiClient.PostAsync<CreateQuickSupplierFromOcrRequest, InvoiceOcrExtractedDataDto>(
                $"{BaseUrl}/{jobId}/create-supplier",
                request,
                cancellationToken);

            return Result<InvoiceOcrExtractedDataDto>.Success(result);
        }
        catch (ApiNotFoundException)
        {
            return Result<InvoiceOcrExtractedDataDto>.Failure("OCR job not found");
        }
        catch (ApiException ex)
        {
            return Result<InvoiceOcrExtractedDataDto>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<List<ProductMatchSuggestion>>> GetProductSuggestionsAsync(
        string searchTerm,
        Guid? supplierId = null,
        int maxResults = 10,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The anonymous object supplies the query values: supplierId may be null, and
            // maxResults defaults to 10. The lookups have no not-found branch, so any API error
            // returns its message.
            var queryParams = new { searchTerm, supplierId, maxResults };
            var result = await _apiClient.GetAsync<List<ProductMatchSuggestion>>(
                $"{BaseUrl}/product-suggestions",
                queryParams,
                cancellationToken);

            return Result<List<ProductMatchSuggestion>>.Success(result);
        }
        catch (ApiException ex)
        {
            return Result<List<ProductMatchSuggestion>>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<List<SupplierMatchSuggestion>>> GetSupplierSuggestionsAsync(
        string searchTerm,
        int maxResults = 10,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Same shape as the product lookup, without a supplier value.
            var queryParams = new { searchTerm, maxResults };
            var result = await _apiClient.GetAsync<List<SupplierMatchSuggestion>>(
                $"{BaseUrl}/supplier-suggestions",
                queryParams,
                cancellationToken);

            return Result<List<SupplierMatchSuggestion>>.Success(result);
        }
        catch (ApiException ex)
        {
            return Result<List<SupplierMatchSuggestion>>.Failure(ex.Message);
        }
    }

    private Task<T> UploadMultipartAsync<T>(
        string endpoint,
        string fileName,
        string contentType,
        Stream fileStream,
        CancellationToken cancellationToken)
    {
        throw new NotImplementedException(
            "File upload via SDK is not yet implemented. " +
            "Please use the web UI or direct API calls for OCR file uploads.");
    }
}
