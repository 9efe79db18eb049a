namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The address field delivery zones are matched on.</summary>
public enum DeliveryZoneMappingField
{
}
