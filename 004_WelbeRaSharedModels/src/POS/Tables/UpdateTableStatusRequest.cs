/*
 * Asks to change one table's status, optionally assigning staff with it.
 */
namespace WelbeRa.Shared.Models.POS.Tables;

public class UpdateTableStatusRequest
{
    public Guid Id { get; set; }
    public string Status { get; set; } = null!;
    public string? AssignedStaffId { get; set; }
}
