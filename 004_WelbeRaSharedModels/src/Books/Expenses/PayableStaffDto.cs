/*
 * Describes one person an expense can be paid to, by id and name.
 */
namespace WelbeRa.Shared.Models.Books.Expenses;

public class PayableStaffDto
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public bool IsStaffOnly { get; set; }
}
