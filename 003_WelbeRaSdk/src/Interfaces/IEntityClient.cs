/*
 * Generic CRUD contract keyed by Guid ids; TCreate and TUpdate are declared in, so a client for a
 * base request type can stand in for one expecting a derived type.
 */
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Sdk.Interfaces;

public interface IEntityClient<TDto, in TCreate, in TUpdate>
{
    Task<Result<List<TDto>>> GetAllAsync(CancellationToken cancellationToken = default);

    Task<Result<TDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);

    Task<Result<TDto>> CreateAsync(TCreate model, CancellationToken cancellationToken = default);

    Task<Result<TDto>> UpdateAsync(Guid id, TUpdate model, CancellationToken cancellationToken = default);

    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
}
