using Microsoft.Extensions.DependencyInjection;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Sdk.Interfaces.POS.Tables;
using WelbeRa.Sdk.Services.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.PaymentMethods;
using WelbeRa.Shared.Models.POS.Printing;
using WelbeRa.Shared.Models.POS.Settings;
using WelbeRa.Shared.Models.POS.Tables;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Read-through access to a branch's data the till needs offline: each read asks the server
/// and stores the answer, and falls back to the stored copy when the server cannot answer
/// (see <see cref="OfflineSnapshotStore.FetchAsync{T}"/>). A result is <c>null</c> only when
/// there is neither an answer nor a stored copy.
/// </summary>
public class BranchDataCache
{
    private readonly IServiceProvider _services;
    private readonly OfflineSnapshotStore _store;

    public BranchDataCache(IServiceProvider services, OfflineSnapshotStore store)
    {
        _services = services;
        _store = store;
    }

    /// <summary>The printers set up at the branch, active or not.</summary>
    public Task<Stored<List<PrinterDto>>?> GetPrintersAsync(Guid branchId) =>
        FetchAsync<IPrinterClient, List<PrinterDto>>(SnapshotKeys.Printers(branchId),
            client => client.GetByBranchAsync(branchId));

    /// <summary>The receipt layout.</summary>
    public Task<Stored<ReceiptSettingsDto>?> GetReceiptSettingsAsync(Guid branchId) =>
        FetchAsync<IReceiptSettingsClient, ReceiptSettingsDto>(SnapshotKeys.ReceiptSettings(branchId),
            client => client.GetAsync());

    /// <summary>The tenant's POS settings.</summary>
    public Task<Stored<PosTenantSettingDto>?> GetTenantSettingsAsync(Guid branchId) =>
        FetchAsync<IPosTenantSettingsClient, PosTenantSettingDto>(SnapshotKeys.TenantSettings(branchId),
            client => client.GetSettingsAsync());

    /// <summary>The branch's tables (the server answers for the signed-in branch).</summary>
    public Task<Stored<List<TableDto>>?> GetTablesAsync(Guid branchId) =>
        FetchAsync<ITableClient, List<TableDto>>(SnapshotKeys.Tables(branchId),
            async client => (await client.GetAllAsync(pageSize: 100)).Map(page => page.Items));

    /// <summary>The branch's open orders.</summary>
    public Task<Stored<List<OrderDto>>?> GetActiveOrdersAsync(Guid branchId) =>
        FetchAsync<IOrderClient, List<OrderDto>>(SnapshotKeys.ActiveOrders(branchId),
            client => client.GetActiveOrdersAsync(branchId));

    /// <summary>The payment methods the branch accepts.</summary>
    public Task<Stored<List<PaymentMethodDto>>?> GetPaymentMethodsAsync(Guid branchId) =>
        FetchAsync<IPaymentMethodClient, List<PaymentMethodDto>>(SnapshotKeys.PaymentMethods(branchId),
            client => client.GetActiveAsync());

    /// <summary>
    /// The SDK clients are scoped, so each read takes its client from a scope of its own.
    /// </summary>
    private async Task<Stored<T>?> FetchAsync<TClient, T>(string key, Func<TClient, Task<Result<T>>> fetch)
        where TClient : notnull
    {
        using var scope = _services.CreateScope();
        var client = scope.ServiceProvider.GetRequiredService<TClient>();
        return await _store.FetchAsync(key, () => fetch(client));
    }
}
