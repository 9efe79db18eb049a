namespace WelbeRa.Shared.Contracts.Enums.Common;

/// <summary>What kind of site a branch is; listed in the order the branch settings select shows them.</summary>
public enum BranchType
{
    Restaurant,
    Retail,
    Warehouse,
    Office,
    Factory,
    DistributionCenter,
    ServiceCenter
}
