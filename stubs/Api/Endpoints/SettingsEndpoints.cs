// Stands in for the backend API of the POS app: branch and tenant POS settings, printers, receipt
// layout, payment methods and the menu the till caches.
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Models.POS.MenuItemCategories;
using WelbeRa.Shared.Models.POS.MenuItemModifierGroupLinks;
using WelbeRa.Shared.Models.POS.MenuItemModifiers;
using WelbeRa.Shared.Models.POS.MenuItems;
using WelbeRa.Shared.Models.POS.PaymentMethods;
using WelbeRa.Shared.Models.POS.Printing;
using WelbeRa.Shared.Models.POS.Settings;

namespace WelbeRa.Stubs.Api.Endpoints;

public static class SettingsEndpoints
{
    public static void Map(WebApplication app, Store s)
    {
        const string Branch = "api/pos/branch-settings/{branchId:guid}";
        app.MapGet(Branch + "/kds", (Guid branchId) => s.EnvData(() => new KdsSettingsDto { EnableKitchenDisplay = Find(s, branchId).KitchenDisplay }));
        app.MapPut(Branch + "/kds", (Guid branchId, UpdateKdsSettingsRequest req) => s.EnvData(() =>
        {
            Find(s, branchId).KitchenDisplay = req.EnableKitchenDisplay;
            return new KdsSettingsDto { EnableKitchenDisplay = req.EnableKitchenDisplay };
        }));

        app.MapGet(Branch + "/drawer-float", (Guid branchId) => s.EnvData(() => Float(Find(s, branchId))));
        app.MapPut(Branch + "/drawer-float", (Guid branchId, UpdateDrawerFloatRequest req) => s.EnvData(() =>
        {
            var b = Find(s, branchId);
            if (req.Denominations.FirstOrDefault(d => d.Value <= 0 || d.Count < 0) is { } bad)
                throw Refusal.Invalid("denominations", $"{bad.Value} x {bad.Count} is not a valid denomination count.");
            if (req.Denominations.GroupBy(d => d.Value).FirstOrDefault(g => g.Count() > 1) is { } twice)
                throw Refusal.Invalid("denominations", $"The denomination {twice.Key} is listed twice.");
            b.FloatDenominations = req.Denominations.Where(d => d.Count > 0).OrderByDescending(d => d.Value).ToList();
            b.RequireFloatVerification = req.RequireFloatVerification;
            return Float(b);
        }));

        app.MapGet("api/pos/settings", () => s.Bare(() => s.TenantSettings));

        app.MapGet("api/pos/payment-methods/by-code/{code}", (string code) => s.Bare(() => Reply.Shape<PaymentMethodDto>(
            s.PaymentMethods.FirstOrDefault(m => string.Equals(m.Code, code, StringComparison.OrdinalIgnoreCase))
            ?? throw Refusal.NotFound($"Payment method {code}"))));

        // Printers of a branch, active or not; the type is the enum's name (or number) in the path.
        app.MapGet("api/pos/printers/branch/{branchId:guid}", (Guid branchId) => s.Bare(() => Printers(s, branchId, null)));
        app.MapGet("api/pos/printers/branch/{branchId:guid}/type/{printerType}", (Guid branchId, string printerType) => s.Bare(() =>
            Printers(s, branchId, Reply.ParseEnum<PrinterType>(printerType) ?? throw Refusal.Invalid("printerType", $"'{printerType}' is not a printer type."))));

        app.MapGet("api/pos/receipt-settings", () => s.Bare(() => s.ReceiptSettings));
        app.MapPut("api/pos/receipt-settings", (UpdateReceiptSettingsRequest req) => s.Bare(() =>
        {
            if (req.DefaultPaperWidth is not (58 or 80)) throw Refusal.Invalid("defaultPaperWidth", "The paper width must be 58 or 80 mm.");
            if (req.FeedLinesBeforeCut is < 0 or > 10) throw Refusal.Invalid("feedLinesBeforeCut", "Feed lines before the cut must be between 0 and 10.");
            var settings = Reply.Shape<ReceiptSettingsDto>(req);
            settings.Id = s.ReceiptSettings.Id;
            return s.ReceiptSettings = settings;
        }));

        MapMenu(app, s);
    }

    private static Branch Find(Store s, Guid branchId) => s.BranchById(branchId) ?? throw Refusal.NotFound("The branch");

    private static DrawerFloatConfigDto Float(Branch b) => new()
    {
        Denominations = b.FloatDenominations, RequireFloatVerification = b.RequireFloatVerification,
        Total = b.FloatDenominations.Sum(d => d.Value * d.Count)
    };

    private static List<PrinterDto> Printers(Store s, Guid branchId, PrinterType? type)
    {
        Find(s, branchId);
        return s.Printers.Where(p => p.BranchId == branchId && (type is null || p.PrinterType == type))
            .OrderBy(p => p.DisplayOrder).Select(p => Reply.Shape<PrinterDto>(p)).ToList();
    }

    // ---------------------------------------------------------------- menu

    private static void MapMenu(WebApplication app, Store s)
    {
        app.MapGet("api/pos/menu-items", (HttpContext ctx) => s.Bare(() =>
        {
            var (active, hasImage, category, term) = (ctx.QBool("isActive"), ctx.QBool("hasImage"), ctx.QGuid("categoryId"), ctx.Q("searchTerm"));
            var orderType = ctx.QEnum<OrderType>("orderType");
            var items = s.MenuItems.Where(m => (active is null || m.IsAvailable == active)
                && (hasImage is null || !string.IsNullOrEmpty(m.ImageUrl) == hasImage) && (category is null || m.CategoryId == category)
                && (term is null || m.Name.Contains(term, StringComparison.OrdinalIgnoreCase)) && SoldFor(m.OrderTypes, orderType));
            var desc = ctx.QBool("sortDescending") == true;
            items = ctx.Q("sortBy")?.ToLowerInvariant() switch
            {
                "name" => desc ? items.OrderByDescending(m => m.Name) : items.OrderBy(m => m.Name),
                "price" => desc ? items.OrderByDescending(m => m.Price) : items.OrderBy(m => m.Price),
                _ => desc ? items.OrderByDescending(m => m.DisplayOrder) : items.OrderBy(m => m.DisplayOrder),
            };
            return ctx.Page(items.Select(m => ItemDto(s, m)));
        }));

        // The newest change to anything on the menu.
        app.MapGet("api/pos/menu-items/version", () => s.Bare(() => new MenuVersionDto
        {
            LastChangedAt = s.MenuItems.Select(m => m.LastModifiedOn).Concat(s.MenuCategories.Select(c => c.LastModifiedOn))
                .Concat(s.ModifierGroups.Select(g => g.LastModifiedOn)).DefaultIfEmpty().Max() is var t && t != default ? t : null
        }));

        app.MapGet("api/pos/menu-categories", (HttpContext ctx) => s.Bare(() =>
        {
            var active = ctx.QBool("isActive");
            return ctx.Page(s.MenuCategories.Where(c => active is null || c.IsActive == active).OrderBy(c => c.DisplayOrder)
                .Select(c => Reply.Shape<MenuItemCategoryDto>(c)));
        }));

        // For each item sold for the service, the modifier groups offered with it for that service.
        app.MapGet("api/pos/menu-modifiers/pos-menu", (HttpContext ctx) => s.Bare(() =>
        {
            var orderType = ctx.QEnum<OrderType>("orderType");
            return s.MenuItems.Where(m => SoldFor(m.OrderTypes, orderType)).Select(m => new MenuItemModifierGroupsDto
            {
                MenuItemId = m.Id,
                Groups = m.ModifierGroupIds.Select(id => s.ModifierGroups.FirstOrDefault(g => g.Id == id))
                    .Where(g => g is not null && SoldFor(g.OrderTypes, orderType)).Select(g => new MenuItemModifierGroupDetailDto
                    {
                        ModifierGroupId = g!.Id, ModifierGroupName = g.Name, IsRequired = g.IsRequired,
                        MinSelection = g.MinSelection, MaxSelection = g.MaxSelection,
                        Modifiers = g.Modifiers.OrderBy(x => x.DisplayOrder).Select(x => new MenuItemModifierDto
                        {
                            Id = x.Id, Name = x.Name, PriceAdjustment = x.PriceAdjustment, EffectivePriceAdjustment = x.PriceAdjustment,
                            IsDefault = x.IsDefault, DisplayOrder = x.DisplayOrder
                        }).ToList()
                    }).ToList()
            }).Where(x => x.Groups.Count > 0).ToList();
        }));
    }

    private static bool SoldFor(List<OrderType> types, OrderType? type) => type is null || types.Count == 0 || types.Contains(type.Value);

    private static MenuItemDto ItemDto(Store s, MenuItem m) => new()
    {
        Id = m.Id, Name = m.Name, Description = m.Description, Price = m.Price, EffectivePrice = m.Price, CategoryId = m.CategoryId,
        CategoryName = s.MenuCategories.FirstOrDefault(c => c.Id == m.CategoryId)?.Name ?? "", IsAvailable = m.IsAvailable,
        ImageUrl = m.ImageUrl, TaxRate = m.TaxRate, PreparationTime = m.PreparationTime, DisplayOrder = m.DisplayOrder,
        CreatedOn = m.CreatedOn, CreatedBy = "seed", LastModifiedOn = m.LastModifiedOn, LastModifiedBy = "seed",
        IsVegetarian = m.IsVegetarian, IsVegan = m.IsVegan, IsGlutenFree = m.IsGlutenFree
    };
}
