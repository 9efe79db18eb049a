using System;

namespace WelbeRa.Shared.Models.Books.Categories;

/// <summary>
/// Editable fields for an existing expense category.
/// </summary>
public class UpdateBookExpenseCategoryRequest
{
    /// <summary>
    /// Picks the category to edit; every other field here replaces the stored value wholesale, so
    /// omitted booleans become false and an omitted order becomes zero.
    /// </summary>
    public Guid Id { get; set; }
    public string Name { get; set; } = null!;
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; }
    public bool IsStaffPay { get; set; }
}
