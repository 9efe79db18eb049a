using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Shared.Models.POS.MenuItemCategories;

/// <summary>
/// Paging and filters for the menu category list; the whole object is sent as the query.
/// </summary>
public class MenuItemCategoryFilterRequest : MultitenantFilterRequest
{
    public bool? IsActive { get; set; }
}
