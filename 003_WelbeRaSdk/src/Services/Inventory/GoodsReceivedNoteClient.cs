/*
 * Wraps the goods-received-note endpoints of the inventory API. Generic entity handling is
 * inherited from EntityClient, typed with the note DTO and its create and update requests. This
 * class adds lookups by number and by purchase order, item editing, paged filtering and the status
 * actions. Every method builds a route under one shared root and hands ExecuteApiCall a lambda
 * that calls the injected IApiClient, so no request starts until that helper invokes it.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.Inventory;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Inventory.GoodsReceivedNotes;

namespace WelbeRa.Sdk.Services.Inventory
{
    public class GoodsReceivedNoteClient(IApiClient apiClient) 
        : EntityClient<GoodsReceivedNoteDto, CreateGoodsReceivedNoteRequest, UpdateGoodsReceivedNoteRequest>(apiClient, BaseUrl),
          IGoodsReceivedNoteClient
    {
        /// <summary>
        /// Field initializers run before the base constructor, so a null apiClient throws
        /// ArgumentNullException here, before EntityClient receives the same instance.
        /// </summary>
        private readonly IApiClient _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
        
        /// <summary>
        /// Because it is a const, it can be used in the base-constructor argument above, and it
        /// also prefixes every route built in this class.
        /// </summary>
        private const string BaseUrl = "api/inventory/goods-received-notes";
        
        /// <summary>
        /// The number is interpolated into the path as given, e.g. "GRN-001" gives
        /// api/inventory/goods-received-notes/by-number/GRN-001.
        /// </summary>
        public Task<Result<GoodsReceivedNoteDto>> GetByNumberAsync(string grnNumber, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<GoodsReceivedNoteDto>(
                $"{BaseUrl}/by-number/{grnNumber}", cancellationToken: cancellationToken));
        }
        
        public Task<Result<PaginatedList<GoodsReceivedNoteDto>>> GetAllAsync(
            int pageNumber = 1,
            int pageSize = 20,
            string searchTerm = "",
            string sortBy = "ReceivedDate",
            bool sortDescending = true,
            string? status = null,
            string? type = null,
            Guid? supplierId = null,
            Guid? warehouseId = null,
            Guid? purchaseOrderId = null,
            DateTime? dateFrom = null,
            DateTime? dateTo = null,
            string? tenantId = null,
            CancellationToken cancellationToken = default)
        {
            // Each anonymous-type property takes its name from its parameter, so renaming a
            // parameter changes the name under which that filter is sent. With no arguments this
            // asks for page 1 of 20 notes, sorted by ReceivedDate descending, with an empty search
            // term and every other filter null.
            var queryParams = new
            {
                pageNumber,
                pageSize,
                searchTerm,
                sortBy,
                sortDescending,
                status,
                type,
                supplierId,
                warehouseId,
                purchaseOrderId,
                dateFrom,
                dateTo,
                tenantId
            };

            return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<GoodsReceivedNoteDto>>(
                BaseUrl, queryParams, cancellationToken));
        }
        
        public Task<Result<List<GoodsReceivedNoteDto>>> GetByPurchaseOrderAsync(Guid purchaseOrderId, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<List<GoodsReceivedNoteDto>>(
                $"{BaseUrl}/by-purchase-order/{purchaseOrderId}", cancellationToken: cancellationToken));
        }
        
        public Task<Result<List<GoodsReceivedNoteItemDto>>> GetItemsAsync(Guid grnId, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.GetAsync<List<GoodsReceivedNoteItemDto>>(
                $"{BaseUrl}/{grnId}/items", cancellationToken: cancellationToken));
        }
        
        /// <summary>
        /// The item route nests itemId under grnId; the PUT sends the request and reads back a
        /// single item DTO.
        /// </summary>
        public Task<Result<GoodsReceivedNoteItemDto>> UpdateItemAsync(Guid grnId, Guid itemId, UpdateGrnItemRequest request, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.PutAsync<UpdateGrnItemRequest, GoodsReceivedNoteItemDto>(
                $"{BaseUrl}/{grnId}/items/{itemId}", request, cancellationToken));
        }
        
        /// <summary>
        /// Submit, approve, post and cancel carry the note id only in the route and send no body;
        /// null! merely suppresses the nullable warning, and the bool is whatever the server
        /// returns.
        /// </summary>
        public Task<Result<bool>> SubmitAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>(
                $"{BaseUrl}/{id}/submit", null!, cancellationToken));
        }
        
        public Task<Result<bool>> ApproveAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>(
                $"{BaseUrl}/{id}/approve", null!, cancellationToken));
        }

        public Task<Result<bool>> PostAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>(
                $"{BaseUrl}/{id}/post", null!, cancellationToken));
        }
        
        public Task<Result<bool>> RejectAsync(Guid id, string reason, CancellationToken cancellationToken = default)
        {
            var request = new { Reason = reason };
            // Unlike the other status actions, rejection sends a body whose single Reason property
            // carries the given text.
            return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>(
                $"{BaseUrl}/{id}/reject", request, cancellationToken));
        }
        
        public Task<Result<bool>> CancelAsync(Guid id, CancellationToken cancellationToken = default)
        {
            return ExecuteApiCall(() => _apiClient.PostAsync<object, bool>(
                $"{BaseUrl}/{id}/cancel", null!, cancellationToken));
        }
    }
}
