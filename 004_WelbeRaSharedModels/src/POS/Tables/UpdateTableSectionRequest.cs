namespace WelbeRa.Shared.Models.POS.Tables;

/// <summary>
/// Changes a table section; Id must equal the id in the route.
/// </summary>
public class UpdateTableSectionRequest
{
    public Guid Id { get; set; }
}
