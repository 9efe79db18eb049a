namespace WelbeRa.Shared.Contracts.Enums.Tenants;

/// <summary>The kind of business a tenant runs.</summary>
public enum BusinessType
{
    QSR
}
