/*
 * Holds paging and sort options for a list request.
 */
namespace WelbeRa.Shared.Models.Common;

public class PaginationRequest
{
    private const int DefaultPageSize = 10;
    private const int MaxPageSize = 100;
    private int _pageSize = DefaultPageSize;
    public int PageNumber { get; set; } = 1;

    public int PageSize
    {
        get => _pageSize;
        // Clamps the value into 1..100, so 0 becomes 1 and 500 becomes 100; PageNumber has no such
        // bound.
        set => _pageSize = Math.Min(Math.Max(1, value), MaxPageSize);
    }

    public string SortBy { get; set; } = "CreatedOn";
    public bool SortDescending { get; set; }
}
