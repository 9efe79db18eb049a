/*
 * Holds one page of items with the counts needed to page through the rest. Create slices an
 * in-memory sequence, and Map converts the item type while keeping the paging numbers.
 */
namespace WelbeRa.Shared.Models.Common;

public class PaginatedList<T>
{
    public int PageNumber { get; }
    public int PageSize { get; }
    public int TotalCount { get; }
    public int TotalPages { get; }
    public bool HasPreviousPage => PageNumber > 1;
    public bool HasNextPage => PageNumber < TotalPages;
    public List<T> Items { get; }

    public PaginatedList(List<T> items, int totalCount, int pageNumber, int pageSize)
    {
        Items = items;
        TotalCount = totalCount;
        PageNumber = pageNumber;
        PageSize = pageSize;
        // Rounds up so a partial last page counts: 25 items at size 10 give 3 pages, and 0 items
        // give 0 pages, so HasNextPage is then false.
        TotalPages = (int)Math.Ceiling(totalCount / (double)PageSize);
    }
    public static PaginatedList<T> Create(IEnumerable<T> source, int pageNumber, int pageSize)
    {
        // Count and then Skip/Take each enumerate source, so a lazy sequence is walked twice.
        var count = source.Count();
        // Page 3 at size 10 skips the first 20 items and takes up to 10.
        var items = source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

        return new PaginatedList<T>(items, count, pageNumber, pageSize);
    }

    public static PaginatedList<TDestination> Map<TSource, TDestination>(
        PaginatedList<TSource> source,
        Func<IEnumerable<TSource>, IEnumerable<TDestination>> mapper)
    {
        var mappedItems = mapper(source.Items).ToList();
        return new PaginatedList<TDestination>(
            mappedItems,
            source.TotalCount,
            source.PageNumber,
            source.PageSize);
    }
}
