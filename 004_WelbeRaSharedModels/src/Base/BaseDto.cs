namespace WelbeRa.Shared.Models.Base;

/// <summary>
/// Base class for all DTOs. Provides the Id property used for create/update/delete operations.
/// </summary>
public abstract class BaseDto<T>
{
    /// <summary>
    /// Gets or sets the unique identifier for the entity.
    /// </summary>
    public required T Id { get; set; }
}
