namespace WelbeRa.Shared.Contracts.Enums.Tenants;

/// <summary>An industry module a tenant can run; the mixed-case names are aliases of the same values.</summary>
public enum ModuleCode
{
    POS,
    DELIVERY,
    Inventory,
    CRM,
    Finance,
    Pos = POS,
    Delivery = DELIVERY,
    Crm = CRM
}
