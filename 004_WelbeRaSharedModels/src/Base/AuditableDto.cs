using WelbeRa.Shared.Common.Interfaces;
using System;
using System.Text.Json.Serialization;

namespace WelbeRa.Shared.Models.Base;

/// <summary>
/// Audit fields shared by records whose key type is T; they ride on the required Id from the base.
/// </summary>
public abstract class AuditableDto<T> : BaseDto<T>, IAuditableDto
{
    /// <summary>
    /// The <see cref="Guid"/> of the creator of this record.
    /// </summary>
    public Guid CreatedBy { get; set; }

    /// <summary>
    /// The <see cref="DateTime"/> on which this record was created.
    /// </summary>
    public DateTime CreatedOn { get; set; }

    /// <summary>
    /// The <see cref="Guid"/> of the last modifier of this record.
    /// </summary>
    public Guid? LastModifiedBy { get; set; }

    /// <summary>
    /// The <see cref="DateTime"/> on which this record was last modified.
    /// </summary>
    public DateTime? LastModifiedOn { get; set; }
}

/// <summary>
/// Guid-keyed shorthand, so most records can derive from this without naming a key type.
/// </summary>
public abstract class AuditableDto : AuditableDto<Guid>, IAuditableDto
{
}
