/*
 * Snapshot of a user's point-of-sale session: roles, current business day, cash drawer and branch,
 * the screen to show and the actions allowed. Three kinds of member are computed on read instead
 * of stored. Access depends on whether any role exists, the primary role is the first one in list
 * order, and each open flag compares a status string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelbeRa.Shared.Models.POS.Session;

public class PosSessionStatusDto
{
    /// <summary>
    /// Reads Roles on every access. An empty list gives false, and setting Roles to null makes this
    /// getter throw.
    /// </summary>
    public bool HasPosAccess => Roles.Any();
    public List<PosRoleInfo> Roles { get; set; } = new();
    /// <summary>
    /// List order decides the primary role, so the code that fills Roles controls which role comes
    /// first. The value is null when the list is empty.
    /// </summary>
    public PosRoleInfo? PrimaryRole => Roles.FirstOrDefault();
    public BusinessDayInfo? BusinessDay { get; set; }
    public CashDrawerInfo? CashDrawer { get; set; }
    public BranchInfo? Branch { get; set; }
    public PosScreen SuggestedScreen { get; set; }
    public List<PosAction> AvailableActions { get; set; } = new();
    public string? BlockingMessage { get; set; }
}

public class PosRoleInfo
{
    public Guid Id { get; set; }
    public string Code { get; set; }
    public string DisplayName { get; set; } = string.Empty;
    public List<string> Duties { get; set; } = new();
}

public class BusinessDayInfo
{
    public Guid Id { get; set; }
    public string DayNumber { get; set; } = string.Empty;
    public DateOnly BusinessDate { get; set; }
    public DateTime OpenedAt { get; set; }
    /// <summary>
    /// Exact, case-sensitive match: a Status of "open" or "Open " gives false.
    /// </summary>
    public bool IsOpen => Status == "Open";
    public string Status { get; set; } = string.Empty;
}

public class CashDrawerInfo
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public decimal? StartingAmount { get; set; }
    public decimal? ExpectedAmount { get; set; }
    public bool IsOpen => Status == "Open";
    public string Status { get; set; } = string.Empty;
}

public class BranchInfo
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Code { get; set; } = string.Empty;
}
