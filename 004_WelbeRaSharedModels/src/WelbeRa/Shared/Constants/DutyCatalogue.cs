namespace WelbeRa.Shared.Constants;

/// <summary>
/// The complete set of duty groupings across every module, plus the
/// integrity guard that keeps the catalogue and <see cref="PermissionConstants"/>
/// in agreement.
/// </summary>
public static class DutyCatalogue
{
    /// <summary>
    /// Every duty definition, in the order a picker should present them,
    /// module by module.
    /// </summary>
    public static IReadOnlyList<DutyDefinition> All { get; } =
        CoreDuties.All
            .Concat(PosDuties.All)
            .Concat(InventoryDuties.All)
            .Concat(CrmDuties.All)
            .Concat(FinanceDuties.All)
            .Concat(MessagingDuties.All)
            .ToList();

    /// <summary>
    /// Every permission name any duty claims.
    /// </summary>
    public static IReadOnlySet<string> CoveredPermissions { get; } =
        All.SelectMany(d => d.Permissions).ToHashSet(StringComparer.Ordinal);

    /// <summary>
    /// Permission constants that no duty covers, sorted ordinally.
    /// Empty means every constant is reachable through a duty.
    /// </summary>
    public static IReadOnlyList<string> FindOrphanedPermissions() =>
        PermissionConstants.GetAllPermissions()
            .Where(p => CoveredPermissions.Contains(p) == false)
            .OrderBy(p => p, StringComparer.Ordinal)
            .ToList();
}
