// Stands in for the backend API of the POS app: what taking an order at the till needs — the
// branch's tables, the customer search, and orders created or added to while the till is online.
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Customers;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.Sync;
using WelbeRa.Shared.Models.POS.Tables;
using static WelbeRa.Shared.Models.Common.ApiErrorCodes;

namespace WelbeRa.Stubs.Api.Endpoints;

public static class OrderTakingEndpoints
{
    public static void Map(WebApplication app, Store s, Kitchen kitchen)
    {
        // The caller's branch; a table is occupied while an order at it is still open.
        app.MapGet("api/pos/tables", (HttpContext ctx) => s.Bare(() => ctx.Page(s.Tables
            .Where(t => t.BranchId == ctx.Me().BranchId).OrderBy(t => t.DisplayOrder).Select(t => TableDto(s, t)), 20)));

        // By name, or by phone compared on its digits alone.
        app.MapGet("api/pos/customers/search", (HttpContext ctx) => s.Bare(() =>
        {
            var term = ctx.Q("searchTerm")?.Trim() ?? "";
            var digits = Digits(term);
            return s.Customers.Where(c => term.Length > 0 && (c.FullName.Contains(term, StringComparison.OrdinalIgnoreCase)
                    || digits.Length > 0 && Digits(c.PhoneNumber).Contains(digits)))
                .Take(ctx.QInt("maxResults") ?? 10).Select(c =>
                {
                    var name = c.FullName.Split(' ', 2);
                    return new CustomerSearchResultDto { Id = c.Id, FirstName = name[0], LastName = name.ElementAtOrDefault(1) ?? "", PhoneNumber = c.PhoneNumber };
                }).ToList();
        }));

        // An order of the branch's open day; its lines are priced from today's menu as a synced
        // order's lines are read, and it reaches the kitchen when the till sends it there.
        app.MapPost("api/pos/orders", (HttpContext ctx, CreateOrderRequest req) => s.Bare(() =>
        {
            var day = s.OpenDay(req.BranchId) ?? throw new Refusal(Pos.BusinessDayNotOpen, "No business day is open at this branch.");
            var table = req.TableId is { } tableId
                ? s.Tables.FirstOrDefault(t => t.Id == tableId && t.BranchId == req.BranchId) ?? throw Refusal.NotFound("The table")
                : null;
            if (req.Type == OrderType.DineIn && table is null) throw Refusal.Invalid("tableId", "Choose a table for a dine-in order.");
            var order = new Order
            {
                Id = Guid.NewGuid(), Number = NextNumber(s), BranchId = req.BranchId, BusinessDayId = day.Id, Type = req.Type,
                Source = req.Source, Status = OrderStatus.Pending, CustomerId = req.CustomerId, TableId = table?.Id, TableName = table?.Name,
                DeliveryAddressId = req.DeliveryAddressId, GuestCount = req.GuestCount, Notes = req.Notes, CustomerNotes = req.CustomerNotes,
                DiscountAmount = req.DiscountAmount, DiscountPercentage = req.DiscountPercentage, CreatedBy = ctx.Me().UserId, CreatedOn = s.Now
            };
            order.Items.AddRange(Lines(s, req.Items, req.SendToKitchen ? s.Now : null));
            s.Orders.Add(order);
            if (req.SendToKitchen) OrderEndpoints.ToKitchen(kitchen, order, s.Now);
            return OrderEndpoints.OrderDto(s, order);
        }));

        // Items added from the till go to the kitchen with it.
        app.MapPost("api/pos/orders/{id:guid}/items/batch", (Guid id, AddOrderItemsRequest req) => s.Bare(() =>
        {
            var o = OrderEndpoints.OpenOrder(s, id);
            o.Items.AddRange(Lines(s, req.Items, s.Now));
            o.LastModifiedOn = s.Now;
            OrderEndpoints.ToKitchen(kitchen, o, s.Now);
            return OrderEndpoints.OrderDto(s, o);
        }));
    }

    private static string Digits(string? text) => new((text ?? "").Where(char.IsDigit).ToArray());

    /// <summary>Server order numbers follow on from the highest plain number (a till's carry its code).</summary>
    private static string NextNumber(Store s) =>
        (s.Orders.Select(o => int.TryParse(o.Number, out var n) ? n : 0).DefaultIfEmpty(1000).Max() + 1).ToString();

    /// <summary>
    /// Each requested item at the menu price (or the till's own price), its modifiers at theirs,
    /// read into order lines the way a synced line is; all are read before any is kept.
    /// </summary>
    private static List<Line> Lines(Store s, List<AddOrderItemRequest> items, DateTime? sentToKitchen) => items.Select(i =>
    {
        var item = s.MenuItems.FirstOrDefault(m => m.Id == i.MenuItemId);
        return OrderEndpoints.ToLine(s, new PosSyncOrderLine
        {
            Id = Guid.NewGuid(), MenuItemId = i.MenuItemId, Quantity = i.Quantity, Notes = i.Notes, CourseNumber = i.CourseNumber,
            UnitPrice = i.CustomUnitPrice ?? item?.Price ?? 0, OriginalUnitPrice = i.CustomUnitPrice is null ? null : item?.Price,
            TaxRate = item?.TaxRate ?? 0,
            Modifiers = (i.Modifiers ?? []).Select(m => new PosSyncOrderLineModifier
            {
                ModifierId = m.ModifierId, Quantity = m.Quantity, IsFree = m.IsFree, FreeReason = m.FreeReason, Notes = m.Notes,
                UnitPrice = s.ModifierGroups.SelectMany(g => g.Modifiers).FirstOrDefault(x => x.Id == m.ModifierId)?.PriceAdjustment ?? 0
            }).ToList()
        }, sentToKitchen, new PosSyncEntryResult());
    }).ToList();

    private static TableDto TableDto(Store s, Table t)
    {
        var dto = Reply.Shape<TableDto>(t);
        dto.Status = s.Orders.Any(o => o.TableId == t.Id && o.IsLive && o.Status != OrderStatus.Completed) ? "Occupied" : "Available";
        return dto;
    }
}
