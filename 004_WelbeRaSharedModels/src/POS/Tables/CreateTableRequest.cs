namespace WelbeRa.Shared.Models.POS.Tables;

/// <summary>
/// Creates a table.
/// </summary>
public class CreateTableRequest
{
}
