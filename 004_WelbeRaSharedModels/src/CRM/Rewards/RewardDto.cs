namespace WelbeRa.Shared.Models.CRM.Rewards;

/// <summary>
/// A reward as the API returns it.
/// </summary>
public class RewardDto
{
}
