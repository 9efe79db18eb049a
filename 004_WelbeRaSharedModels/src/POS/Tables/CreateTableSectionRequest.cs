namespace WelbeRa.Shared.Models.POS.Tables;

/// <summary>
/// Creates a table section.
/// </summary>
public class CreateTableSectionRequest
{
}
