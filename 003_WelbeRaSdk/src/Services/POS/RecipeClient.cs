/*
 * Wraps the recipe endpoints: paged search, lookup by id or menu item, the ids of menu items
 * already linked to a recipe, create, update, delete, cost recalculation and status change. Unlike
 * the printer clients, it derives from BaseSdkClient and makes its own create, update and delete
 * calls. The paged search builds its query string by hand, appends it to the route and passes no
 * query object. Every other call passes any inputs in the route or the body. Each request is
 * deferred to a delegate that ExecuteApiCall runs, and the Result comes back from it.
 */
using System.Web;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Recipes;

namespace WelbeRa.Sdk.Services.POS
{
    /// <summary>
    /// 配方客户端实现
    /// </summary>
    public class RecipeClient : BaseSdkClient, IRecipeClient
    {
        private readonly IApiClient _apiClient;
        private const string BaseUrl = "api/pos/recipes";

        public RecipeClient(IApiClient apiClient)
        {
            _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
        }

        public Task<Result<PaginatedList<RecipeDto>>> GetAllAsync(
            int pageNumber = 1,
            int pageSize = 10,
            string searchTerm = "",
            string sortBy = "Name",
            bool sortDescending = false,
            Guid? menuItemId = null,
            bool? isActive = null,
            RecipeType? recipeType = null,
            RecipeStatus? status = null,
            CancellationToken cancellationToken = default)
        {
            // These four are always sent. With the defaults the final URL is
            // api/pos/recipes?pageNumber=1&pageSize=10&sortBy=Name&sortDescending=False, because
            // an interpolated bool gives "False".
            var queryParams = new List<string>
            {
                $"pageNumber={pageNumber}",
                $"pageSize={pageSize}",
                $"sortBy={sortBy}",
                $"sortDescending={sortDescending}"
            };

            // Only searchTerm is percent-encoded, so a term like "a&b" becomes "a%26b" and cannot
            // split into a second parameter; an empty or null term is left out entirely.
            if (!string.IsNullOrEmpty(searchTerm))
                queryParams.Add($"searchTerm={Uri.EscapeDataString(searchTerm)}");
            if (menuItemId.HasValue)
                queryParams.Add($"menuItemId={menuItemId.Value}");
            if (isActive.HasValue)
                queryParams.Add($"isActive={isActive.Value}");
            // Optional filters are appended only when set, and enums are written as their member
            // names.
            if (recipeType.HasValue)
                queryParams.Add($"recipeType={recipeType.Value}");
            if (status.HasValue)
                queryParams.Add($"status={status.Value}");

            var queryString = string.Join("&", queryParams);
            return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<RecipeDto>>($"{BaseUrl}?{queryString}", null, cancellationToken));
        }

        public Task<Result<RecipeDto>> GetByMenuItemIdAsync(Guid menuItemId, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<RecipeDto>($"{BaseUrl}/by-menu-item/{menuItemId}", null, cancellationToken));
        }

        public Task<Result<List<Guid>>> GetLinkedMenuItemIdsAsync(CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<List<Guid>>($"{BaseUrl}/linked-menu-item-ids", null, cancellationToken));
        }

        public Task<Result<RecipeDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<RecipeDto>($"{BaseUrl}/{id}", null, cancellationToken));
        }

        public Task<Result<RecipeDto>> CreateAsync(CreateRecipeRequest request, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.PostAsync<CreateRecipeRequest, RecipeDto>(BaseUrl, request, cancellationToken));
        }

        public Task<Result<RecipeDto>> UpdateAsync(UpdateRecipeRequest request, CancellationToken cancellationToken = default)
        {
            // The route id comes from request.Id, so the request object must carry the id of the
            // recipe being changed.
            return ExecuteApiCall(() => _apiClient.PutAsync<UpdateRecipeRequest, RecipeDto>($"{BaseUrl}/{request.Id}", request, cancellationToken));
        }

        public Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall<bool>(() => _apiClient.DeleteAsync<bool>($"{BaseUrl}/{id}", cancellationToken));
        }

        public Task<Result<RecipeCostResultDto>> RecalculateCostAsync(Guid id, CancellationToken cancellationToken = default)
        {
            // An empty object is posted as the body, and the server's recomputed cost comes back
            // as a RecipeCostResultDto.
            return ExecuteApiCall(() => _apiClient.PostAsync<object, RecipeCostResultDto>($"{BaseUrl}/{id}/recalculate-cost", new { }, cancellationToken));
        }

        public Task<Result<bool>> SetStatusAsync(Guid id, RecipeStatus status, CancellationToken cancellationToken = default)
        {
            // The target status travels in the route as its enum member name, not in the body.
            return ExecuteApiCall<bool>(() => _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/status/{status}", new { }, cancellationToken));
        }
    }
}
