using WelbeRa.Shared.Constants;
using System;

namespace WelbeRa.Shared.Common.Models;

/// <summary>
/// Base class for all DTOs. Provides the Id property used for create/update/delete operations.
/// </summary>
public abstract class BaseDto
{
    /// <summary>
    /// Gets or sets the unique identifier for the entity.
    /// </summary>
    public Guid Id { get; set; }
}
