namespace WelbeRa.Shared.Contracts.Enums.Tenants;

/// <summary>How much starter data a new tenant is seeded with.</summary>
public enum SeedingPreference
{
    Standard
}
