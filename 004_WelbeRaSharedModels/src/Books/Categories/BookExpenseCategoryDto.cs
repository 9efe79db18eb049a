using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Books.Categories;

/// <summary>
/// A user-configured expense heading for the Books pocket ledger.
/// </summary>
public class BookExpenseCategoryDto : AuditableDto
{
    public string Name { get; set; } = null!;
    /// <summary>
    /// Smaller values come first when categories are listed; nothing here enforces unique or
    /// contiguous values.
    /// </summary>
    public int DisplayOrder { get; set; }
    /// <summary>
    /// An inactive category stays on record for history.
    /// </summary>
    public bool IsActive { get; set; }
    /// <summary>
    /// Marks the category as holding staff payments, so it can be told apart from ordinary running
    /// costs.
    /// </summary>
    public bool IsStaffPay { get; set; }
}
