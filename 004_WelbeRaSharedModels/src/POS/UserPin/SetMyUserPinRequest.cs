/*
 * Three requests for changing one's own PIN. Setting and resetting both carry the account password
 * with the new PIN, while changing carries the current PIN instead.
 */
namespace WelbeRa.Shared.Models.POS.UserPin;

public class SetMyUserPinRequest
{
    public string Password { get; set; } = null!;
    public string NewPin { get; set; } = null!;
}

public class ChangeMyUserPinRequest
{
    public string CurrentPin { get; set; } = null!;
    public string NewPin { get; set; } = null!;
}

public class ResetMyUserPinRequest
{
    public string Password { get; set; } = null!;
    public string NewPin { get; set; } = null!;
}
