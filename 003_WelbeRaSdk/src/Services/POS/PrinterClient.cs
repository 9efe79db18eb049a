/*
 * Calls the POS printer HTTP endpoints under one base route and returns each response wrapped in a
 * Result through ExecuteApiCall. The EntityClient base receives the same client and route. This
 * class keeps its own IApiClient reference for filtered listing, branch, type and default lookups,
 * setting a default printer and running a connection test. Each method builds a route or a query
 * object and defers the request to a delegate that ExecuteApiCall invokes.
 */
using System.Web;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Printing;

namespace WelbeRa.Sdk.Services.POS
{
    /// <summary>
    /// 打印机客户端实现
    /// </summary>
    public class PrinterClient : EntityClient<PrinterDto, CreatePrinterRequest, UpdatePrinterRequest>, IPrinterClient
    {
        private readonly IApiClient _apiClient;
        private const string BaseUrl = "api/pos/printers";

        public PrinterClient(IApiClient apiClient) : base(apiClient, BaseUrl)
        {
            // The base constructor runs before this check, so the base gets the argument as
            // passed; the check guards only this class's field.
            _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
        }

        public Task<Result<PaginatedList<PrinterDto>>> GetAllAsync(
            int pageNumber = 1,
            int pageSize = 20,
            string? searchTerm = null,
            Guid? branchId = null,
            PrinterType? printerType = null,
            bool? isActive = null,
            string? sortBy = null,
            bool sortDescending = false,
            CancellationToken cancellationToken = default)
        {
            // Filters are sent as an anonymous object. printerType becomes its enum member name
            // through ToString rather than its numeric value, and stays null when no type is
            // given.
            var queryParams = new
            {
                pageNumber,
                pageSize,
                searchTerm,
                branchId,
                printerType = printerType?.ToString(),
                isActive,
                sortBy,
                sortDescending
            };

            return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<PrinterDto>>(BaseUrl, queryParams, cancellationToken));
        }

        public Task<Result<List<PrinterDto>>> GetByBranchAsync(Guid branchId, CancellationToken cancellationToken = default)
        {
            // A Guid interpolated into the route uses its default hyphenated 36-character form.
            return ExecuteApiCall(() => _apiClient.GetAsync<List<PrinterDto>>($"{BaseUrl}/branch/{branchId}", null, cancellationToken));
        }

        public Task<Result<List<PrinterDto>>> GetActiveByBranchAsync(Guid branchId, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<List<PrinterDto>>($"{BaseUrl}/branch/{branchId}/active", null, cancellationToken));
        }

        public Task<Result<List<PrinterDto>>> GetByTypeAsync(PrinterType printerType, Guid branchId, CancellationToken cancellationToken = default)
        {
            // The enum interpolates as its member name, giving routes of the form
            // api/pos/printers/branch/{id}/type/{name}.
            return ExecuteApiCall(() => _apiClient.GetAsync<List<PrinterDto>>($"{BaseUrl}/branch/{branchId}/type/{printerType}", null, cancellationToken));
        }

        public Task<Result<PrinterDto>> GetDefaultAsync(PrinterType printerType, Guid branchId, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<PrinterDto>($"{BaseUrl}/branch/{branchId}/default/{printerType}", null, cancellationToken));
        }

        public Task<Result<bool>> SetDefaultAsync(Guid id, CancellationToken cancellationToken = default)
        {
            // No request body is sent; the printer id in the route is the only input, and the
            // server's bool answer comes back inside the Result.
            return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/set-default", null, cancellationToken));
        }

        public Task<Result<bool>> TestConnectionAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/test-connection", null, cancellationToken));
        }

        public Task<Result<List<PrinterDto>>> GetBranchPrintersAsync(CancellationToken cancellationToken = default)
        {
            // Unlike the other branch queries, this route carries no branch id.
            var endpoint = $"{BaseUrl}/my-branch";
            return ExecuteApiCall(() => _apiClient.GetAsync<List<PrinterDto>>(endpoint, null, cancellationToken));
        }

    }
}
