namespace WelbeRa.Shared.Models.Books.Categories;

/// <summary>
/// Payload for creating a new expense category.
/// </summary>
public class CreateBookExpenseCategoryRequest
{
    /// <summary>
    /// Required in practice: the null-forgiving default only quiets the compiler, so a payload
    /// without a name arrives as null.
    /// </summary>
    public string Name { get; set; } = null!;
    public int DisplayOrder { get; set; }
    /// <summary>
    /// Defaults to true so a category created without this field can be picked straight away.
    /// </summary>
    public bool IsActive { get; set; } = true;
    /// <summary>
    /// Ordinary expense unless the caller says otherwise.
    /// </summary>
    public bool IsStaffPay { get; set; } = false;
}
