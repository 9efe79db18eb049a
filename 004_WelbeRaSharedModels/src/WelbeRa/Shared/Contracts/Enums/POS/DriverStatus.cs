namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The availability of a delivery driver.</summary>
public enum DriverStatus
{
    Available,
    OnDelivery,
    Offline
}
