/*
 * Adds an optional tenant id to the paging fields inherited from PaginationRequest.
 */
namespace WelbeRa.Shared.Models.Common;

public class MultitenantFilterRequest : PaginationRequest
{
    public string? TenantId { get; set; }
}
