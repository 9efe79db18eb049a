/*
 * Declares the refund-transaction client. It covers listing and lookups, creation (including a
 * quick path), item edits, and the Submit, Approve, Reject, Process and Cancel calls that act on
 * an existing refund by id. Unlike the order and table clients, it neither extends the generic
 * entity client nor wraps results in Result, so each method returns the DTO or list directly.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Sdk.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using WelbeRa.Shared.Constants;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Refunds;

namespace WelbeRa.Sdk.Services.POS;

public interface IRefundTransactionClient
{
    /// <summary>
    /// The defaults differ from the order listing: pages hold 10 items, sorting is descending, and
    /// status and type are nullable ints rather than strings.
    /// </summary>
    Task<PaginatedList<RefundTransactionDto>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 10,
        string? searchTerm = null,
        int? status = null,
        int? type = null,
        Guid? branchId = null,
        DateTime? fromDate = null,
        DateTime? toDate = null,
        string? sortBy = null,
        bool sortDescending = true,
        CancellationToken cancellationToken = default);

    Task<RefundTransactionDto> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<List<RefundTransactionDto>> GetByOrderAsync(Guid orderId, CancellationToken cancellationToken = default);
    Task<RefundTransactionDto> CreateAsync(CreateRefundTransactionRequest request, CancellationToken cancellationToken = default);
    Task<RefundTransactionDto> QuickRefundAsync(QuickRefundRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Item edits return the whole refund DTO, not just the item.
    /// </summary>
    Task<RefundTransactionDto> AddItemAsync(Guid refundId, AddRefundItemRequest request, CancellationToken cancellationToken = default);
    Task<RefundTransactionDto> RemoveItemAsync(Guid refundId, Guid itemId, CancellationToken cancellationToken = default);
    /// <summary>
    /// approvalThreshold is a per-call decimal defaulting to 50m, so each caller can override it.
    /// </summary>
    Task<RefundTransactionDto> SubmitAsync(Guid id, decimal approvalThreshold = 50m, CancellationToken cancellationToken = default);
    Task<RefundTransactionDto> ApproveAsync(Guid id, CancellationToken cancellationToken = default);
    Task<RefundTransactionDto> RejectAsync(Guid id, RejectRefundRequest request, CancellationToken cancellationToken = default);
    Task<RefundTransactionDto> ProcessAsync(Guid id, CancellationToken cancellationToken = default);
    Task<RefundTransactionDto> CancelAsync(Guid id, CancelRefundRequest request, CancellationToken cancellationToken = default);
}
