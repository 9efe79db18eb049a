namespace WelbeRa.Shared.Contracts.Enums.CRM;

/// <summary>How often a customer visits.</summary>
public enum VisitFrequency
{
}
