/*
 * Gives a typed resource client the five basic CRUD calls over one base URL, each sent through
 * IApiClient and wrapped by ExecuteApiCall so expected API errors come back as failure results.
 */
namespace WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Models.Common;

/// <summary>
/// TDto is what the server returns; TCreate and TUpdate are the request bodies sent with POST and
/// PUT.
/// </summary>
public abstract class EntityClient<TDto, TCreate, TUpdate> : BaseSdkClient
{
    private readonly IApiClient _apiClient;
    private readonly string _baseUrl;

    protected EntityClient(IApiClient apiClient, string baseUrl)
    {
        this._apiClient = apiClient;
        this._baseUrl = baseUrl;
    }

    public Task<Result<List<TDto>>> GetAllAsync(CancellationToken ct = default)
    {
        // Lists go to "{baseUrl}/GetAll" while single items use "{baseUrl}/{id}", in both cases
        // with no query parameters.
        return this.ExecuteApiCall(() => this._apiClient.GetAsync<List<TDto>>($"{this._baseUrl}/GetAll", null, ct));
    }

    public Task<Result<TDto>> GetByIdAsync(Guid id, CancellationToken ct = default)
    {
        return this.ExecuteApiCall(() => this._apiClient.GetAsync<TDto>($"{this._baseUrl}/{id}", null, ct));
    }

    public async Task<Result<TDto>> CreateAsync(TCreate model, CancellationToken ct = default)
    {
        return await this.ExecuteApiCall(async () =>
        {
            var result = await this._apiClient.PostAsync<TCreate, TDto>(this._baseUrl, model);
            // A null body is thrown as InvalidOperationException, which ExecuteApiCall does not
            // turn into a result, so the caller gets an exception rather than a failure result.
            if(result == null)
            {
                throw new InvalidOperationException("Api return null");
            }
            return result;

        });
    }

    /// <summary>
    /// Virtual, so a subclass can replace how updates are sent.
    /// </summary>
    public virtual async Task<Result<TDto>> UpdateAsync(Guid id, TUpdate model, CancellationToken ct = default)
    {
        return await this.ExecuteApiCall(async () =>
        {
            var result = await this._apiClient.PutAsync<TUpdate, TDto>($"{this._baseUrl}/{id}", model);
            if (result == null)
            {
                throw new InvalidOperationException("Api return null");
            }
            return result;
        });
    }

    public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken ct = default)
    {
        return this.ExecuteApiCall(() => this._apiClient.DeleteAsync<bool>($"{this._baseUrl}/{id}", ct));
    }

}
