namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>Bitfield of flags on an offline order replayed by the server.</summary>
[Flags]
public enum OfflineOrderFlags
{
}
