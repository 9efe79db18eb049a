/*
 * Two read-only report queries, profit and loss and staff pay, each driven by a filter request
 * object and returned as one DTO.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Books.Reports;
using WelbeRa.Shared.Models.Books.Expenses;

namespace WelbeRa.Sdk.Interfaces.Books;

public interface IBookReportsClient
{
    Task<Result<ProfitLossDto>> GetProfitLossAsync(ProfitLossFilterRequest filter, CancellationToken ct = default);
    Task<Result<StaffPayReportDto>> GetStaffPayAsync(StaffPayReportRequest filter, CancellationToken ct = default);
}
