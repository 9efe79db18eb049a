namespace WelbeRa.Shared.Models.Books.Sales;

/// <summary>
/// Paging and filter options for listing sales entry records.
/// </summary>
public class SalesEntryFilterRequest
{
}
