/*
 * Lists batch quality states, with Good pinned at zero as the default value.
 */
namespace WelbeRa.Shared.Models.Inventory.Batches;

public enum BatchQualityStatus
{
    Good = 0,
    Quarantine = 1,
    Expired = 2,
    Damaged = 3,
    Rejected = 4
}
