namespace WelbeRa.Shared.Models.POS.Tables;

/// <summary>
/// A section of the floor that groups tables.
/// </summary>
public class TableSectionDto
{
}
