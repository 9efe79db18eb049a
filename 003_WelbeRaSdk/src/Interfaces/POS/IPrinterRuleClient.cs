/*
 * Extends the generic entity client for printer rules with a filtered, paged listing and a
 * per-branch list.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Printing;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IPrinterRuleClient : IEntityClient<PrinterRuleDto, CreatePrinterRuleRequest, UpdatePrinterRuleRequest>
{
    /// <summary>
    /// Rules can be filtered by branch, print trigger, target printer and active flag. All of these
    /// filters default to null, and paging defaults to page 1 of 20 items.
    /// </summary>
    Task<Result<PaginatedList<PrinterRuleDto>>> GetAllAsync(
        int pageNumber = 1, int pageSize = 20, string? searchTerm = null,
        Guid? branchId = null, PrintTrigger? triggerOn = null, Guid? printerId = null,
        bool? isActive = null,
        string? sortBy = null, bool sortDescending = false,
        CancellationToken cancellationToken = default);
    Task<Result<List<PrinterRuleDto>>> GetByBranchAsync(Guid branchId, CancellationToken cancellationToken = default);
}
