/*
 * Carries one dining table for lists and the floor plan: its branch, section, capacity, status,
 * assigned staff and placement. It extends AuditableDto for the shared audit fields.
 */
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.POS.Tables;

public class TableDto : AuditableDto
{
    public Guid BranchId { get; set; }
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public Guid SectionId { get; set; }
    public string? SectionName { get; set; }
    public int Capacity { get; set; }
    public string Status { get; set; } = null!;
    public string? CurrentAssignedStaffId { get; set; }
    public string? StaffName { get; set; }
    public bool IsReservable { get; set; }
    public int DisplayOrder { get; set; }
    public int XPosition { get; set; }
    public int YPosition { get; set; }
    /// <summary>
    /// Width and Height default to 1, so a table sent without sizes gets 1 rather than 0.
    /// </summary>
    public int Width { get; set; } = 1;
    public int Height { get; set; } = 1;
    public string Shape { get; set; } = null!;
    public string? MergedWithTables { get; set; }
}
