/*
 * Request body to mark one menu item 86'd, with an optional reason and restock time.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using System;

namespace WelbeRa.Shared.Models.POS.MenuItems;

public class Mark86dRequest
{
    public Guid MenuItemId { get; set; }
    public string? Reason { get; set; }
    public DateTime? EstimatedRestockTime { get; set; }
}
