namespace WelbeRa.Shared.Models.POS.Tables;

/// <summary>
/// Changes a table; Id must equal the id in the route.
/// </summary>
public class UpdateTableRequest
{
    public Guid Id { get; set; }
}
