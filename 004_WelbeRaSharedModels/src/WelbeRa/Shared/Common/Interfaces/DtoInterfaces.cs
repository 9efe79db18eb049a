/*
 * Read-only contracts that DTOs implement to expose soft-delete state, creation and modification
 * audit data, or paging figures.
 */
namespace WelbeRa.Shared.Common.Interfaces;

public interface ISoftDeleteDto
{
    bool IsDeleted { get; }
    string? DeletedBy { get; }
    DateTime? DeletedOn { get; }
}

public interface IAuditableDto
{
    Guid CreatedBy { get; }
    DateTime CreatedOn { get; }
    Guid? LastModifiedBy { get; }
    DateTime? LastModifiedOn { get; }
}

/// <summary>
/// Only the paging counts are exposed here; the items themselves stay with the implementing type.
/// </summary>
public interface IPagedResult
{
    int PageNumber { get; }
    int TotalCount { get; }
    int PageSize { get; }
}
