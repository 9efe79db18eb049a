/*
 * Reads and replaces receipt settings through one route that carries no id, so the settings are
 * handled as a single resource; both calls go through ExecuteApiCall to produce a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Printing;

namespace WelbeRa.Sdk.Services.POS
{
    /// <summary>
    /// 小票设置客户端实现
    /// </summary>
    public class ReceiptSettingsClient : BaseSdkClient, IReceiptSettingsClient
    {
        private readonly IApiClient _apiClient;
        private const string BaseUrl = "api/pos/receipt-settings";

        public ReceiptSettingsClient(IApiClient apiClient)
        {
            _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
        }

        public Task<Result<ReceiptSettingsDto>> GetAsync(CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<ReceiptSettingsDto>(BaseUrl, null, cancellationToken));
        }

        public Task<Result<ReceiptSettingsDto>> UpdateAsync(UpdateReceiptSettingsRequest request, CancellationToken cancellationToken = default)
        {
            // The PUT goes to the same route as the read, and the response body is the updated
            // settings rather than a bool.
            return ExecuteApiCall(() => _apiClient.PutAsync<UpdateReceiptSettingsRequest, ReceiptSettingsDto>(BaseUrl, request, cancellationToken));
        }
    }
}
