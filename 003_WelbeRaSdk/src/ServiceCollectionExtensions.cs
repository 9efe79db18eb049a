/*
 * Wires the SDK into a Microsoft dependency injection container from the "ApiSettings"
 * configuration section. The section is read once up front to check BaseUrl and is also bound as
 * options. That same snapshot sets the base address and timeout of every HttpClient registered
 * here. ApiClient is registered as a typed HttpClient behind IApiClient, and most domain clients
 * are added as scoped services, while three clients are instead registered as their own typed
 * HttpClients through AddRawHttpClient. An optional delegating-handler factory, when supplied, is
 * attached to the ApiClient pipeline and to each of those three pipelines.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Interfaces.Dev;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Sdk.Interfaces.POS.Tables;
using WelbeRa.Sdk.Services;
using WelbeRa.Sdk.Services.Dev;
using WelbeRa.Sdk.Services.POS;
using WelbeRa.Sdk.Services.POS.Tables;
using WelbeRa.Sdk.Services.Tenants;

namespace WelbeRa.Sdk;

/// <summary>
/// Extension methods for registering WelbeRa SDK services
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Adds WelbeRa SDK services to the dependency injection container
    /// </summary>
    /// <param name="services">The service collection</param>
    /// <param name="configuration">The configuration</param>
    /// <param name="messageHandlerFactory">Optional factory for creating delegating handlers</param>
    /// <returns>The service collection for chaining</returns>
    /// <exception cref="InvalidOperationException">Thrown when required configuration is missing</exception>
    public static IServiceCollection AddWelbeRaSdk(
        this IServiceCollection services,
        IConfiguration configuration,
        Func<IServiceProvider, DelegatingHandler>? messageHandlerFactory = null)
    {
        // Validate configuration
        var apiSettings = configuration.GetSection("ApiSettings").Get<ApiSettings>();
        // Get returns null when the section is absent, so with the null-conditional one check
        // covers a missing section as well as a missing or empty BaseUrl.
        if (string.IsNullOrEmpty(apiSettings?.BaseUrl))
        {
            // Failing here surfaces bad configuration while services are being registered at
            // startup, instead of on the first API call.
            throw new InvalidOperationException("ApiSettings:BaseUrl is not configured.");
        }

        // Configure settings
        services.Configure<ApiSettings>(configuration.GetSection("ApiSettings"));

        // Register API client
        var clientBuilder = services.AddHttpClient<IApiClient, ApiClient>(client =>
        {
            // The lambda runs whenever the factory builds a client, but it reads the apiSettings
            // object captured at registration, so configuration reloads do not change the address.
            // Relative paths resolve by standard Uri rules: with a BaseUrl ending in "/v1/",
            // "api/auth/login" becomes ".../v1/api/auth/login", but without the trailing slash the
            // "v1" segment is replaced. new Uri also throws UriFormatException for a non-absolute
            // value, at client creation rather than at the check above.
            client.BaseAddress = new Uri(apiSettings.BaseUrl);
            // DefaultTimeout bounds each whole request. HttpClient rejects zero or negative values
            // other than infinite, and that error appears when a client is created, not during
            // registration.
            client.Timeout = apiSettings.DefaultTimeout;
        });

        // Without a factory the pipeline holds only the default primary handler.
        if (messageHandlerFactory != null)
        {
            // The factory is called each time a handler pipeline is built, so it must return a new
            // DelegatingHandler on every call, because an instance that already has an inner
            // handler cannot be placed in a second pipeline. This attaches it only to the
            // ApiClient registration, and the raw clients get it separately.
            clientBuilder.AddHttpMessageHandler(messageHandlerFactory);
        }
        // Scoped lifetime gives one instance per DI scope, such as one per web request, and
        // resolving these from the root provider with scope validation enabled throws. If an
        // interface is registered twice, GetService returns the last registration.
        services.AddScoped<Interfaces.POS.IMenuItemClient, MenuItemClient>();
        services.AddScoped<Interfaces.POS.IRecipeClient, RecipeClient>();
        services.AddScoped<Interfaces.POS.IMenuItemCategoryClient, MenuItemCategoryClient>();
        services.AddScoped<Interfaces.POS.IMenuItemModifierClient, MenuItemModifierClient>();
        services.AddScoped<Interfaces.POS.IMenuItemModifierGroupClient, MenuItemModifierGroupClient>();
        services.AddScoped<Interfaces.POS.IMenuItemModifierGroupLinkClient, MenuItemModifierGroupLinkClient>();
        // The Services.Inventory namespace has no using directive, so its implementations are
        // written fully qualified.
        services.AddScoped<Interfaces.Inventory.ICategoryClient, Services.Inventory.CategoryClient>();
        services.AddScoped<Interfaces.Inventory.IProductClient, Services.Inventory.ProductClient>();
        services.AddScoped<Interfaces.Inventory.IProductionOrderClient, Services.Inventory.ProductionOrderClient>();
        services.AddScoped<Interfaces.Inventory.IUnitOfMeasureClient, Services.Inventory.UnitOfMeasureClient>();
        services.AddScoped<Interfaces.Inventory.IUnitOfMeasureConversionClient, Services.Inventory.UnitOfMeasureConversionClient>();
        services.AddScoped<Interfaces.Inventory.IWarehouseClient, Services.Inventory.WarehouseClient>();
        services.AddScoped<Interfaces.Inventory.ISupplierClient, Services.Inventory.SupplierClient>();
        services.AddScoped<Interfaces.Inventory.IStockMovementClient, Services.Inventory.StockMovementClient>();
        services.AddScoped<Interfaces.Inventory.IPurchaseOrderClient, Services.Inventory.PurchaseOrderClient>();
        services.AddScoped<Interfaces.Inventory.IGoodsReceivedNoteClient, Services.Inventory.GoodsReceivedNoteClient>();
        services.AddScoped<Interfaces.Inventory.IUnitOfMeasureCategoryClient, Services.Inventory.UnitOfMeasureCategoryClient>();
        services.AddScoped<Interfaces.Inventory.IProductUOMClient, Services.Inventory.ProductUOMClient>();
        services.AddScoped<Interfaces.Inventory.IProductVariantClient, Services.Inventory.ProductVariantClient>();
        services.AddScoped<Interfaces.Inventory.IPackagingConfigurationClient, Services.Inventory.PackagingConfigurationClient>();
        services.AddScoped<Interfaces.Inventory.IProductAttributeTypeClient, Services.Inventory.ProductAttributeTypeClient>();
        services.AddScoped<Interfaces.Inventory.IBatchClient, Services.Inventory.BatchClient>();
        services.AddScoped<Interfaces.Inventory.IInventoryDashboardClient, Services.Inventory.InventoryDashboardClient>();
        services.AddScoped<Interfaces.Inventory.IInventoryReportClient, Services.Inventory.InventoryReportClient>();
        services.AddScoped<Interfaces.Inventory.IInventorySettingsClient, Services.Inventory.InventorySettingsClient>();
        services.AddScoped<Interfaces.Inventory.IStockCountClient, Services.Inventory.StockCountClient>();
        services.AddScoped<Interfaces.Inventory.IOpeningStockClient, Services.Inventory.OpeningStockClient>();
        services.AddScoped<Interfaces.Inventory.IStockReservationClient, Services.Inventory.StockReservationClient>();
        services.AddScoped<Interfaces.Inventory.IStockAlertClient, Services.Inventory.StockAlertClient>();
        services.AddScoped<Interfaces.Inventory.ISupplierReturnClient, Services.Inventory.SupplierReturnClient>();
        services.AddScoped<Interfaces.Inventory.IProductSupplierConfigurationClient, Services.Inventory.ProductSupplierConfigurationClient>();
        services.AddScoped<Interfaces.POS.IBranchClient, Services.POS.BranchClient>();
        services.AddScoped<Interfaces.POS.IPaymentMethodClient, Services.POS.PaymentMethodClient>();
        services.AddScoped<Interfaces.POS.IPaymentClient, Services.POS.PaymentClient>();
        services.AddScoped<Interfaces.POS.ICustomerClient, Services.POS.CustomerClient>();
        services.AddScoped<Interfaces.POS.Tables.ITableClient, Services.POS.Tables.TableClient>();
        services.AddScoped<Interfaces.POS.Tables.ITableSectionClient, Services.POS.Tables.TableSectionClient>();
        // ITenantSettingsClient here and IPosTenantSettingsClient further down are separate
        // registrations with separate implementations, so resolving one never yields the other.
        services.AddScoped<Interfaces.ITenantSettingsClient, Services.Tenants.TenantSettingsClient>();
        services.AddScoped<Interfaces.Inventory.ICurrencyClient, Services.Inventory.CurrencyClient>();
        // The container is keyed on Services.POS.IOrderClient, so callers must depend on that
        // exact interface; unlike its neighbours it is not taken from the Interfaces.POS
        // namespace.
        services.AddScoped<Services.POS.IOrderClient, Services.POS.OrderClient>();
        services.AddScoped<Interfaces.IUserBranchClient, UserBranchClient>();
        services.AddScoped<Interfaces.POS.ITipClient, TipClient>();
        
        // POS clients
        services.AddScoped<Interfaces.POS.IPosReportClient, PosReportClient>();
        // These short names resolve through the imported Services.POS and Interfaces.POS
        // namespaces.
        services.AddScoped<Interfaces.POS.IPrinterClient, PrinterClient>();
        services.AddScoped<Interfaces.POS.IPrinterRuleClient, PrinterRuleClient>();
        services.AddScoped<Interfaces.POS.IReceiptSettingsClient, ReceiptSettingsClient>();
        services.AddScoped<Interfaces.POS.IShiftClient, ShiftClient>();
        services.AddScoped<Interfaces.POS.ICashDrawerClient, CashDrawerClient>();
        services.AddScoped<Interfaces.POS.IBusinessDayClient, BusinessDayClient>();
        services.AddScoped<Interfaces.POS.IKitchenStationClient, KitchenStationClient>();
        services.AddScoped<Interfaces.POS.ICallerClient, CallerClient>();
        services.AddScoped<Interfaces.POS.IPriceListClient, PriceListClient>();
        services.AddScoped<Interfaces.POS.ISalesChannelClient, SalesChannelClient>();
        services.AddScoped<Interfaces.POS.IDeliveryZoneClient, DeliveryZoneClient>();
        services.AddScoped<Interfaces.POS.IDeliveryDriverClient, DeliveryDriverClient>();
        services.AddScoped<Interfaces.POS.IDeliveryClient, DeliveryClient>();
        services.AddScoped<Interfaces.POS.IExpenseClient, ExpenseClient>();
        services.AddScoped<Interfaces.POS.IReservationClient, ReservationClient>();
        services.AddScoped<Interfaces.POS.IPosTenantSettingsClient, PosTenantSettingsClient>();
        services.AddScoped<Interfaces.POS.IBranchPosSettingsClient, BranchPosSettingsClient>();
        services.AddScoped<Interfaces.POS.IUserPinClient, UserPinClient>();
        services.AddScoped<Interfaces.POS.IPosDeviceClient, PosDeviceClient>();
        services.AddScoped<Interfaces.POS.IPosSyncClient, Services.POS.PosSyncClient>();
        services.AddScoped<Interfaces.POS.IVoiceOrderClient, Services.POS.VoiceOrderClient>();
        // Unlike the scoped clients, a typed HttpClient registration adds RefundTransactionClient
        // as transient and gives it its own HttpClient with the same base address, timeout and
        // handler, rather than routing it through IApiClient.
        AddRawHttpClient<Services.POS.IRefundTransactionClient, Services.POS.RefundTransactionClient>(services, apiSettings, messageHandlerFactory);

        // Finance Clients
        services.AddScoped<Interfaces.Finance.IChartOfAccountClient, Services.Finance.ChartOfAccountClient>();
        // The Finance, Books, CRM and Messaging namespaces are not imported, so these
        // registrations spell out both interface and implementation in full.
        services.AddScoped<Interfaces.Finance.IJournalEntryClient, Services.Finance.JournalEntryClient>();
        services.AddScoped<Interfaces.Finance.IVendorBillClient, Services.Finance.VendorBillClient>();
        services.AddScoped<Interfaces.Finance.IRecurringBillClient, Services.Finance.RecurringBillClient>();
        services.AddScoped<Interfaces.Finance.ISupplierCreditNoteClient, Services.Finance.SupplierCreditNoteClient>();
        services.AddScoped<Interfaces.Finance.IFiscalYearClient, Services.Finance.FiscalYearClient>();
        services.AddScoped<Interfaces.Finance.IBankAccountClient, Services.Finance.BankAccountClient>();
        services.AddScoped<Interfaces.Finance.IBankTransactionClient, Services.Finance.BankTransactionClient>();
        services.AddScoped<Interfaces.Finance.ICostCenterClient, Services.Finance.CostCenterClient>();
        services.AddScoped<Interfaces.Finance.ITaxRateClient, Services.Finance.TaxRateClient>();
        services.AddScoped<Interfaces.Finance.IPaymentTermClient, Services.Finance.PaymentTermClient>();
        services.AddScoped<Interfaces.Finance.IFinanceReportClient, Services.Finance.FinanceReportClient>();

        // Book Management Clients
        services.AddScoped<Interfaces.Books.IBookExpenseCategoryClient, Services.Books.BookExpenseCategoryClient>();
        services.AddScoped<Interfaces.Books.ISalesEntryClient, Services.Books.SalesEntryClient>();
        services.AddScoped<Interfaces.Books.IExpenseEntryClient, Services.Books.ExpenseEntryClient>();
        services.AddScoped<Interfaces.Books.IBookReportsClient, Services.Books.BookReportsClient>();

        // CRM Clients
        services.AddScoped<Interfaces.CRM.ILoyaltyClient, Services.CRM.LoyaltyClient>();
        services.AddScoped<Interfaces.CRM.IRewardClient, Services.CRM.RewardClient>();
        services.AddScoped<Interfaces.CRM.IFeedbackClient, Services.CRM.FeedbackClient>();

        // Each raw registration, like the ICrmSettingsClient one below, gets its own named client
        // keyed on its interface type, so its configuration stays separate from ApiClient's.
        AddRawHttpClient<Interfaces.CRM.ICrmReportClient, Services.CRM.CrmReportClient>(services, apiSettings, messageHandlerFactory);

        // CRM Campaigns Clients
        services.AddScoped<Interfaces.CRM.IPromotionClient, Services.CRM.PromotionClient>();
        services.AddScoped<Interfaces.CRM.ICampaignClient, Services.CRM.CampaignClient>();

        // CRM Settings Client
        AddRawHttpClient<Interfaces.CRM.ICrmSettingsClient, Services.CRM.CrmSettingsClient>(services, apiSettings, messageHandlerFactory);

        // CRM Subscriptions Clients
        services.AddScoped<Interfaces.CRM.ISegmentRuleClient, Services.CRM.SegmentRuleClient>();
        services.AddScoped<Interfaces.CRM.ISubscriptionClient, Services.CRM.SubscriptionClient>();
        services.AddScoped<Interfaces.CRM.IMealPlanClient, Services.CRM.MealPlanClient>();
        services.AddScoped<Interfaces.CRM.IMealPlanSubscriptionClient, Services.CRM.MealPlanSubscriptionClient>();

        // Messaging Clients
        services.AddScoped<Interfaces.Messaging.IWhatsAppAccountClient, Services.Messaging.WhatsAppAccountClient>();
        services.AddScoped<Interfaces.Messaging.IMessagingEventClient, Services.Messaging.MessagingEventClient>();

        // File Service Client
        services.AddScoped<IFileClient, FileClient>();
        services.AddScoped<IInvoiceOcrClient, InvoiceOcrClient>();

        // Dev Tools client
        services.AddScoped<IDevToolsClient, DevToolsClient>();
        

        // Returning the same collection lets callers chain further registrations.
        return services;
    }

    /// <summary>
    /// Registers a typed client that calls the API directly (bypassing ApiClient's envelope unwrapping).
    /// Used for endpoints that return non-wrapped JSON such as PDF byte streams.
    /// </summary>
    private static void AddRawHttpClient<TInterface, TImplementation>(
        IServiceCollection services,
        ApiSettings apiSettings,
        Func<IServiceProvider, System.Net.Http.DelegatingHandler>? messageHandlerFactory)
        where TInterface : class
        where TImplementation : class, TInterface
    {
        // TImplementation must implement TInterface. The factory activates it with the configured
        // HttpClient injected through its constructor along with any other registered
        // dependencies, and registers TInterface as transient.
        var builder = services.AddHttpClient<TInterface, TImplementation>(client =>
        {
            // This repeats the setup in AddWelbeRaSdk, so any change to how the base address or
            // timeout is set there must be mirrored here to keep all clients aimed at the same
            // API.
            client.BaseAddress = new Uri(apiSettings.BaseUrl);
            client.Timeout = apiSettings.DefaultTimeout;
        });

        // The same factory is invoked again for this pipeline, so each raw client receives a
        // handler instance separate from ApiClient's.
        if (messageHandlerFactory != null)
            builder.AddHttpMessageHandler(messageHandlerFactory);
    }
}
