/*
 * Queries the printer-rule endpoints, adding a filtered paged listing and a per-branch listing to
 * the EntityClient base; each call is wrapped in a Result by ExecuteApiCall.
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
    /// 打印规则客户端实现
    /// </summary>
    public class PrinterRuleClient : EntityClient<PrinterRuleDto, CreatePrinterRuleRequest, UpdatePrinterRuleRequest>, IPrinterRuleClient
    {
        private readonly IApiClient _apiClient;
        private const string BaseUrl = "api/pos/printer-rules";

        public PrinterRuleClient(IApiClient apiClient) : base(apiClient, BaseUrl)
        {
            // The base constructor has already run with the same argument before this null check.
            _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
        }

        public Task<Result<PaginatedList<PrinterRuleDto>>> GetAllAsync(
            int pageNumber = 1,
            int pageSize = 20,
            string? searchTerm = null,
            Guid? branchId = null,
            PrintTrigger? triggerOn = null,
            Guid? printerId = null,
            bool? isActive = null,
            string? sortBy = null,
            bool sortDescending = false,
            CancellationToken cancellationToken = default)
        {
            // triggerOn is sent as its enum member name through ToString. The other filters,
            // including printerId and branchId, are passed as they are, and absent ones stay null.
            var queryParams = new
            {
                pageNumber,
                pageSize,
                searchTerm,
                branchId,
                triggerOn = triggerOn?.ToString(),
                printerId,
                isActive,
                sortBy,
                sortDescending
            };

            return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<PrinterRuleDto>>(BaseUrl, queryParams, cancellationToken));
        }

        public Task<Result<List<PrinterRuleDto>>> GetByBranchAsync(Guid branchId, CancellationToken cancellationToken = default)
        {
            // Returns a plain list rather than a page, so no paging or filter values are sent.
            return ExecuteApiCall(() => _apiClient.GetAsync<List<PrinterRuleDto>>($"{BaseUrl}/branch/{branchId}", null, cancellationToken));
        }
    }
}
