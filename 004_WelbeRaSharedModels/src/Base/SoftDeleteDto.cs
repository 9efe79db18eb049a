using System;

namespace WelbeRa.Shared.Models.Base;

/// <summary>
/// Base class for DTOs that support soft deletion. Extends auditable tracking with deletion metadata.
/// </summary>
public abstract class SoftDeleteDto : AuditableDto
{
    /// <summary>
    /// Whether this record has been soft-deleted.
    /// </summary>
    public bool IsDeleted { get; set; }

    /// <summary>
    /// The user who performed the soft deletion.
    /// </summary>
    public string? DeletedBy { get; set; }

    /// <summary>
    /// When the record was soft-deleted.
    /// </summary>
    public DateTime? DeletedOn { get; set; }
}
