/*
 * Carries the same paging numbers as PaginatedList without the items; TotalPages is computed once
 * in the constructor, so 31 items at size 10 give 4 pages.
 */
namespace WelbeRa.Shared.Models.Common;

public record PaginationMetadata
{
    public int TotalCount { get; init; }
    public int PageSize { get; init; }
    public int CurrentPage { get; init; }
    public int TotalPages { get; init; }
    public bool HasPrevious => CurrentPage > 1;
    public bool HasNext => CurrentPage < TotalPages;
    public PaginationMetadata(int totalCount, int pageSize, int currentPage)
    {
        TotalCount = totalCount;
        PageSize = pageSize;
        CurrentPage = currentPage;
        TotalPages = (int)Math.Ceiling(totalCount / (double)pageSize);
    }
}
