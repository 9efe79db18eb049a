using System.Collections.Generic;

namespace WelbeRa.Shared.Models.POS.MenuItems;

/// <summary>
/// Summary returned after a menu-item import.
/// </summary>
public class ImportMenuItemsResult
{
    /// <summary>
    /// Succeeded plus Failed gives the number of rows processed.
    /// </summary>
    public int Succeeded { get; set; }
    public int Failed { get; set; }

    /// <summary>New categories created during the import.</summary>
    public int CategoriesCreated { get; set; }

    /// <summary>One entry per failed row.</summary>
    public List<ImportRowError> Errors { get; set; } = [];
}
