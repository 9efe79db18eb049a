/*
 * Lets the till keep taking and changing POS orders while it has no connection. Each write checks
 * the order, works on a JSON deep copy of it, recomputes totals with Recalculate, and passes the
 * whole order plus one outbox entry describing the change to the local database in a single call.
 * Branch, business day, user and cash drawer are read again from the till source on every call.
 * After each save the Changed event fires. Reads deserialize the stored snapshots, and
 * MergeOpenOrdersAsync lays them over a list from the server.
 */
using System.Text.Json;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.PaymentMethods;
using WelbeRa.Shared.Models.POS.Payments;
using WelbeRa.Shared.Models.POS.Sync;
using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Read and write POS orders while the till has no connection.
///
/// It speaks the same <see cref="OrderDto"/> the UI already renders, but keeps orders in the
/// local database: one recomputed order per id plus an outbox entry describing the change for replay.
/// </summary>
public class OfflineOrderBook
{
    /// <summary>
    /// Web defaults give camelCase, case-insensitive names; the same options write and read both
    /// order snapshots and outbox entries, so Copy and Read round-trip what SaveAsync stored.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    private readonly LocalDatabaseService _localDb;
    private readonly IOfflineTillSource _tillSource;
    private readonly ILogger<OfflineOrderBook> _logger;

    /// <summary>Raised after anything the open-orders list shows changes.</summary>
    public event Action? Changed;

    public OfflineOrderBook(LocalDatabaseService localDb, IOfflineTillSource tillSource, ILogger<OfflineOrderBook> logger)
    {
        _localDb = localDb;
        _tillSource = tillSource;
        _logger = logger;
    }

    // ------------------------------------------------------------------ orders

    public async Task<OrderDto> CreateOrderAsync(OfflineSale sale, bool sendToKitchen)
    {
        // Both checks run before a sequence number is taken, so a rejected sale never reaches
        // TakeNextOrderSequenceAsync.
        if (sale.Items.Count == 0)
        {
            throw new OfflineUnavailableException("Add at least one item to the order.");
        }

        if (sale.Type == OrderType.DineIn && sale.TableId is null)
        {
            throw new OfflineUnavailableException("Choose a table for a dine-in order.");
        }

        OfflineTill till = await _tillSource.GetAsync();
        int sequence = await _localDb.TakeNextOrderSequenceAsync();
        // The number joins the device code and the zero-padded sequence, so device code "T1" with
        // sequence 7 gives "T1-0007".
        string number = FormatOrderNumber(till.DeviceCode, sequence);
        Guid orderId = Guid.NewGuid();
        DateTime now = DateTime.UtcNow;

        // Lines are numbered from 1 in cart order and all share the one timestamp, which also
        // stamps the kitchen send when sendToKitchen is true.
        List<OrderItemDto> lines = sale.Items
            .Select((item, index) => ToLine(item, orderId, index + 1, sendToKitchen, now))
            .ToList();

        OrderDto order = new()
        {
            Id = orderId,
            OrderNumber = number,
            Type = sale.Type,
            Source = OrderSource.Pos,
            Status = OrderStatus.Pending,
            BranchId = till.BranchId,
            CustomerId = sale.CustomerId,
            CustomerName = sale.CustomerName,
            TableId = sale.TableId,
            TableName = sale.TableName,
            DeliveryAddressId = sale.DeliveryAddressId,
            DiscountAmount = sale.DiscountAmount,
            DiscountPercentage = sale.DiscountPercentage,
            Notes = sale.Notes,
            GuestCount = sale.GuestCount,
            IsSentToKitchen = sendToKitchen,
            SentToKitchenAt = sendToKitchen ? now : (DateTime?)null,
            KitchenDispatched = false,
            CreatedOn = now,
            Items = lines
        };

        // Totals are filled in before the order is returned and before its JSON is saved, so the
        // UI and the stored snapshot agree.
        Recalculate(order);

        PosSyncEntry entry = NewEntry(PosSyncEntryKind.CreateOrder, orderId, till, now);
        // The entry repeats what the cashier entered (sequence, number, discounts, lines with
        // prices and tax rates) but no computed totals.
        entry.CreateOrder = new PosSyncCreateOrder
        {
            Sequence = sequence,
            OrderNumber = number,
            BranchId = till.BranchId,
            BusinessDayId = till.BusinessDayId,
            Type = sale.Type,
            CustomerId = sale.CustomerId,
            TableId = sale.TableId,
            DeliveryAddressId = sale.DeliveryAddressId,
            Notes = sale.Notes,
            GuestCount = sale.GuestCount,
            DiscountAmount = sale.DiscountAmount,
            DiscountPercentage = sale.DiscountPercentage,
            KitchenTicketPrinted = sendToKitchen,
            Items = lines.Select(ToSyncLine).ToList()
        };

        // CreatedOffline is true only here; LocalFor marks records it makes for orders this device
        // did not create as false.
        LocalOrder local = new()
        {
            OrderId = orderId,
            BranchId = till.BranchId,
            BusinessDayId = till.BusinessDayId,
            OrderNumber = number,
            Sequence = sequence,
            CreatedOffline = true,
            TableId = sale.TableId,
            CreatedAt = now
        };

        await SaveAsync(local, order, entry);
        _logger.LogInformation("Took order {OrderNumber} ({OrderId}) offline", number, orderId);
        return order;
    }

    public async Task<OrderDto> AddItemsAsync(OrderDto order, IReadOnlyList<CartItem> items, bool sendToKitchen)
    {
        // An empty list returns the caller's own instance with nothing saved and no Changed event.
        if (items.Count == 0)
        {
            return order;
        }

        EnsureOpen(order);
        OfflineTill till = await _tillSource.GetAsync();
        DateTime now = DateTime.UtcNow;
        OrderDto copy = Copy(order);
        int start = copy.Items.Count == 0 ? 1 : copy.Items.Max(i => i.DisplayOrder) + 1;

        List<OrderItemDto> lines = items
            .Select((item, index) => ToLine(item, copy.Id, start + index, sendToKitchen, now))
            .ToList();

        copy.Items.AddRange(lines);
        // Sending only ever sets the flag; ??= keeps the time of the first send if the order had
        // already gone to the kitchen.
        if (sendToKitchen)
        {
            copy.IsSentToKitchen = true;
            copy.SentToKitchenAt ??= now;
        }

        Recalculate(copy);

        PosSyncEntry entry = NewEntry(PosSyncEntryKind.AddItems, copy.Id, till, now);
        entry.AddItems = new PosSyncAddItems { KitchenTicketPrinted = sendToKitchen, Items = lines.Select(ToSyncLine).ToList() };

        LocalOrder local = await LocalFor(copy, till, now);
        await SaveAsync(local, copy, entry);
        return copy;
    }

    public async Task<OrderDto> UpdateItemQuantityAsync(OrderDto order, Guid orderItemId, decimal quantity)
    {
        // A zero or negative quantity is handled as a void, which runs its own EnsureOpen and
        // saves a VoidItem entry instead.
        if (quantity <= 0)
        {
            return await VoidItemAsync(order, orderItemId);
        }

        EnsureOpen(order);
        OfflineTill till = await _tillSource.GetAsync();
        DateTime now = DateTime.UtcNow;
        OrderDto copy = Copy(order);
        // FindLine throws OfflineUnavailableException when the id is not among the copy's lines.
        OrderItemDto line = FindLine(copy, orderItemId);
        line.Quantity = quantity;
        Recalculate(copy);

        PosSyncEntry entry = NewEntry(PosSyncEntryKind.UpdateItemQuantity, copy.Id, till, now);
        entry.UpdateItemQuantity = new PosSyncUpdateItemQuantity { OrderItemId = orderItemId, Quantity = quantity };

        LocalOrder local = await LocalFor(copy, till, now);
        await SaveAsync(local, copy, entry);
        return copy;
    }

    public async Task<OrderDto> VoidItemAsync(OrderDto order, Guid orderItemId)
    {
        EnsureOpen(order);
        OfflineTill till = await _tillSource.GetAsync();
        DateTime now = DateTime.UtcNow;
        OrderDto copy = Copy(order);
        // The line is removed from the snapshot outright, and the VoidItem entry records which
        // line id went.
        copy.Items.Remove(FindLine(copy, orderItemId));
        Recalculate(copy);

        PosSyncEntry entry = NewEntry(PosSyncEntryKind.VoidItem, copy.Id, till, now);
        entry.VoidItem = new PosSyncVoidItem { OrderItemId = orderItemId };

        LocalOrder local = await LocalFor(copy, till, now);
        await SaveAsync(local, copy, entry);
        return copy;
    }

    public async Task<OrderDto> TakePaymentAsync(OrderDto order, PaymentMethodDto method, decimal amount, string? referenceNumber = null)
    {
        // This path does not call EnsureOpen; it rejects non-positive amounts, cancelled orders
        // and orders whose IsPaid flag is already set.
        if (amount <= 0)
        {
            throw new OfflineUnavailableException("Enter an amount to pay.");
        }

        if (order.Status == OrderStatus.Cancelled)
        {
            throw new OfflineUnavailableException("This order has been cancelled and cannot take a payment.");
        }

        // IsPaid is whatever the last Recalculate stored on the order passed in.
        if (order.IsPaid)
        {
            throw new OfflineUnavailableException("This order is already paid.");
        }

        OfflineTill till = await _tillSource.GetAsync();
        // A method counts as cash only when its code equals "CASH", ignoring case.
        bool cash = IsCash(method);

        // Cash can only go into a cash drawer this till already has open.
        if (cash && till.CashDrawerId is null)
        {
            throw new OfflineUnavailableException("Cash can be taken offline only into a cash drawer that was open before the connection was lost.");
        }

        DateTime now = DateTime.UtcNow;
        OrderDto copy = Copy(order);
        Guid paymentId = Guid.NewGuid();
        // A blank reference becomes "OFFLINE-" plus the order number, such as "OFFLINE-T1-0007";
        // any other reference is trimmed.
        string reference = string.IsNullOrWhiteSpace(referenceNumber) ? "OFFLINE-" + copy.OrderNumber : referenceNumber.Trim();

        copy.Payments.Add(new PaymentDto
        {
            Id = paymentId,
            OrderId = copy.Id,
            PaymentMethodId = method.Id,
            PaymentMethodName = method.Name,
            ReferenceNumber = reference,
            Amount = amount,
            Status = PaymentStatusDto.Completed,
            PaymentDate = now,
            ProcessedOn = now,
            CreatedOn = now
        });

        // Recalculate adds up every non-voided payment, so paying 15 on a total of 11 leaves
        // BalanceDue at -4 and IsPaid true.
        Recalculate(copy);

        PosSyncEntry entry = NewEntry(PosSyncEntryKind.AddPayment, copy.Id, till, now);
        // The drawer id goes into the entry only for cash; other methods carry null even when a
        // drawer is open.
        entry.AddPayment = new PosSyncAddPayment
        {
            PaymentId = paymentId,
            PaymentMethodId = method.Id,
            Amount = amount,
            ReferenceNumber = reference,
            BusinessDayId = till.BusinessDayId,
            CashDrawerId = cash ? till.CashDrawerId : null
        };

        LocalOrder local = await LocalFor(copy, till, now);
        await SaveAsync(local, copy, entry);
        return copy;
    }

    public async Task<OrderDto> CancelOrderAsync(OrderDto order, string? reason)
    {
        EnsureOpen(order);
        OfflineTill till = await _tillSource.GetAsync();
        DateTime now = DateTime.UtcNow;
        OrderDto copy = Copy(order);
        // Cancelling changes status and cancellation fields only; totals and payments stay as they
        // were and Recalculate is not called.
        copy.Status = OrderStatus.Cancelled;
        copy.CancelledAt = now;
        copy.CancelledBy = till.UserId;
        copy.CancellationReason = reason;

        PosSyncEntry entry = NewEntry(PosSyncEntryKind.CancelOrder, copy.Id, till, now);
        // The order keeps the reason exactly as given, possibly null, while the entry gets a
        // trimmed reason or the default text.
        entry.CancelOrder = new PosSyncCancelOrder { Reason = string.IsNullOrWhiteSpace(reason) ? "Cancelled offline" : reason.Trim() };

        LocalOrder local = await LocalFor(copy, till, now);
        await SaveAsync(local, copy, entry);
        return copy;
    }

    /// <summary>True while there are changes to this order that have not reached the server.</summary>
    public Task<bool> HasUnsentChangesAsync(Guid orderId) => _localDb.HasUnsentEntriesAsync(orderId);

    public async Task<OrderDto?> GetOrderAsync(Guid orderId)
    {
        LocalOrder? local = await _localDb.GetLocalOrderAsync(orderId);
        // Null covers both an order this device never stored and one whose stored JSON no longer
        // deserializes.
        return local is null ? null : Read(local);
    }

    /// <summary>The orders this branch has kept on this device.</summary>
    public async Task<List<OrderDto>> GetOrdersAsync(Guid branchId)
    {
        List<LocalOrder> locals = await _localDb.GetLocalOrdersAsync(branchId);
        // Orders whose JSON cannot be read are dropped from the list without any error.
        return locals.Select(Read).Where(o => o is not null).Select(o => o!).ToList();
    }

    /// <summary>
    /// The open orders to show now: the server's list with the offline versions of its orders laid over it,
    /// plus the orders only this device has, minus any order that is completed or cancelled.
    /// </summary>
    public async Task<List<OrderDto>> MergeOpenOrdersAsync(Guid branchId, IEnumerable<OrderDto> serverOrders)
    {
        // The local orders are keyed by id so each server order can be matched and taken out in
        // one step.
        Dictionary<Guid, OrderDto> local = (await GetOrdersAsync(branchId)).ToDictionary(o => o.Id);
        List<OrderDto> merged = [];

        foreach (OrderDto server in serverOrders)
        {
            // Remove both finds the local version and takes it out of the dictionary, so it is not
            // added again below; server [A, B] with local {B', C} yields [A, B', C].
            merged.Add(local.Remove(server.Id, out OrderDto? offline) ? offline! : server);
        }

        // Orders taken while offline that the server has not seen yet.
        merged.AddRange(local.Values);

        // Filtering comes after the overlay, so an order cancelled offline is hidden even while
        // the server still lists it as open.
        return merged.Where(o => o.Status is not (OrderStatus.Completed or OrderStatus.Cancelled)).ToList();
    }

    // ------------------------------------------------------------------ helpers

    internal void RaiseChanged() => Changed?.Invoke();

    /// <summary>"DEV-0001" — the device code followed by the sequence padded to four digits.</summary>
    public static string FormatOrderNumber(string deviceCode, int sequence) => $"{deviceCode}-{sequence:0000}";

    /// <summary>
    /// Used by TakePaymentAsync to decide whether a cash drawer is required and recorded.
    /// </summary>
    public static bool IsCash(PaymentMethodDto method) => string.Equals(method.Code, "CASH", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Voided lines do not count, modifiers join their line, tax is charged on what was sold.
    /// </summary>
    public static void Recalculate(OrderDto order)
    {
        // Every line is recomputed, voided ones too, from unit price, modifiers, quantity, line
        // discount and tax rate.
        foreach (OrderItemDto item in order.Items)
        {
            foreach (OrderItemModifierDto modifier in item.Modifiers)
            {
                // Modifier totals are refreshed first because the line gross below sums them.
                modifier.TotalPrice = modifier.IsFree ? 0 : modifier.UnitPrice * modifier.Quantity;
            }

            // Example: quantity 2, unit price 5 and one modifier of 1 give gross 2 × (5 + 1) = 12;
            // a free line is 0 whatever its prices.
            decimal gross = item.IsFree ? 0 : item.Quantity * (item.UnitPrice + item.Modifiers.Sum(m => m.TotalPrice));
            // A line discount of 2 leaves subtotal 10; a larger discount stops at 0 instead of
            // going negative.
            item.Subtotal = Math.Max(0, gross - item.DiscountAmount);
            // Tax is charged on the discounted subtotal, so rate 10 on 10 is 1 and the line total
            // is 11.
            item.TaxAmount = item.Subtotal * item.TaxRate / 100;
            item.Total = item.Subtotal + item.TaxAmount;
        }

        // Voided lines keep their own figures but are left out of the order sums.
        List<OrderItemDto> live = order.Items.Where(i => i.Status != OrderItemStatus.Voided).ToList();
        order.Subtotal = live.Sum(i => i.Subtotal);
        order.TaxAmount = live.Sum(i => i.TaxAmount);

        // A percentage wins over a flat amount when the cashier named one.
        decimal discount = order.DiscountPercentage > 0 ? order.Subtotal * (order.DiscountPercentage / 100) : order.DiscountAmount;
        // The discount can bring the order down to zero before tips and delivery, never below it.
        discount = Math.Min(discount, order.Subtotal + order.TaxAmount);
        // The percentage applies to the subtotal only, not to tax: subtotal 10, tax 1 and 10% give
        // discount 1 and total 10 before tip and delivery charge, which are read from the order as
        // they stand.
        order.TotalAmount = order.Subtotal + order.TaxAmount - discount + order.TipAmount + order.DeliveryCharge;
        // Voided payments are excluded, so voiding one raises the balance again.
        order.PaidAmount = order.Payments.Where(p => !p.IsVoided).Sum(p => p.Amount);
        order.BalanceDue = order.TotalAmount - order.PaidAmount;
        order.IsPaid = order.BalanceDue <= 0;
    }

    /// <summary>
    /// Builds a display line with fresh ids. OriginalUnitPrice is set only when the cart item has a
    /// custom price, course is always 1, and each selected modifier becomes quantity 1 priced by
    /// MenuPricing.ChargedAdjustment.
    /// </summary>
    private static OrderItemDto ToLine(CartItem item, Guid orderId, int displayOrder, bool sentToKitchen, DateTime now)
    {
        Guid lineId = Guid.NewGuid();
        return new OrderItemDto
        {
            Id = lineId,
            OrderId = orderId,
            MenuItemId = item.MenuItem.Id,
            Name = item.MenuItem.Name,
            Notes = item.Notes,
            Quantity = item.Quantity,
            UnitPrice = item.EffectiveUnitPrice,
            OriginalUnitPrice = item.CustomUnitPrice is null ? null : item.ListUnitPrice,
            TaxRate = item.MenuItem.TaxRate,
            Status = OrderItemStatus.Pending,
            DisplayOrder = displayOrder,
            CourseNumber = 1,
            KitchenStationId = item.MenuItem.DefaultKitchenStationId,
            KitchenStationName = item.MenuItem.DefaultKitchenStationName,
            SentToKitchenAt = sentToKitchen ? now : null,
            CreatedOn = now,
            Modifiers = item.SelectedModifiers.Select(m => new OrderItemModifierDto
            {
                Id = Guid.NewGuid(),
                OrderItemId = lineId,
                ModifierId = m.Id,
                Name = m.Name,
                Quantity = 1,
                UnitPrice = MenuPricing.ChargedAdjustment(m),
                CreatedOn = now
            }).ToList()
        };
    }

    /// <summary>
    /// Keeps each line's id, so later entries that name an OrderItemId point at a line the entry
    /// already described. Names, kitchen stations and computed totals are left out.
    /// </summary>
    private static PosSyncOrderLine ToSyncLine(OrderItemDto line) =>
        new()
        {
            Id = line.Id,
            MenuItemId = line.MenuItemId,
            Quantity = line.Quantity,
            CourseNumber = line.CourseNumber,
            Notes = line.Notes,
            UnitPrice = line.UnitPrice,
            TaxRate = line.TaxRate,
            OriginalUnitPrice = line.OriginalUnitPrice,
            Modifiers = line.Modifiers.Select(m => new PosSyncOrderLineModifier
            {
                ModifierId = m.ModifierId,
                Quantity = m.Quantity,
                UnitPrice = m.UnitPrice,
                IsFree = m.IsFree,
                FreeReason = m.FreeReason,
                Notes = m.Notes
            }).ToList()
        };

    /// <summary>
    /// Each change gets a new EntryId, and OccurredAt is reused by SaveAsync as the order's
    /// UpdatedAt and the outbox entry's CreatedAt.
    /// </summary>
    private static PosSyncEntry NewEntry(PosSyncEntryKind kind, Guid orderId, OfflineTill till, DateTime now) =>
        new()
        {
            EntryId = Guid.NewGuid(),
            Kind = kind,
            OrderId = orderId,
            OccurredAt = now,
            PerformedByUserId = till.UserId
        };

    /// <summary>The stored entry for the order, or a new one when this device does not keep it yet.</summary>
    private async Task<LocalOrder> LocalFor(OrderDto order, OfflineTill till, DateTime now)
    {
        // The first offline change to an order this device does not have yet creates a record
        // marked CreatedOffline false. It takes the till's branch when the order has none and
        // leaves Sequence unset.
        LocalOrder? existing = await _localDb.GetLocalOrderAsync(order.Id);
        return existing ?? new LocalOrder
        {
            OrderId = order.Id,
            BranchId = order.BranchId == Guid.Empty ? till.BranchId : order.BranchId,
            BusinessDayId = till.BusinessDayId,
            OrderNumber = order.OrderNumber,
            CreatedOffline = false,
            TableId = order.TableId,
            CreatedAt = now
        };
    }

    private async Task SaveAsync(LocalOrder local, OrderDto order, PosSyncEntry entry)
    {
        // The whole recomputed order overwrites the stored snapshot, and TableId is copied again
        // from it.
        local.OrderJson = JsonSerializer.Serialize(order, Json);
        local.TableId = order.TableId;
        local.UpdatedAt = entry.OccurredAt;

        OutboxEntry outbox = new()
        {
            EntryId = entry.EntryId,
            Kind = entry.Kind,
            OrderId = entry.OrderId,
            OrderNumber = order.OrderNumber,
            EntryJson = JsonSerializer.Serialize(entry, Json),
            Status = OutboxStatus.Pending,
            CreatedAt = entry.OccurredAt
        };

        // The snapshot and its one outbox entry go to the local database in a single call, and
        // Changed is raised only after that call returns.
        await _localDb.SaveLocalOrderAndEnqueueAsync(local, [outbox]);
        RaiseChanged();
    }

    private static OrderDto? Read(LocalOrder local)
    {
        try
        {
            // A JsonException becomes null for callers; other exceptions are not caught.
            return JsonSerializer.Deserialize<OrderDto>(local.OrderJson, Json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// The round trip gives the method a separate instance, so the caller's order stays unchanged,
    /// even when a later step throws.
    /// </summary>
    private static OrderDto Copy(OrderDto order) => JsonSerializer.Deserialize<OrderDto>(JsonSerializer.Serialize(order, Json), Json)!;

    private static OrderItemDto FindLine(OrderDto order, Guid orderItemId) =>
        order.Items.FirstOrDefault(i => i.Id == orderItemId)
        ?? throw new OfflineUnavailableException("That item is no longer on the order.");

    /// <summary>
    /// Completed and cancelled orders refuse item changes and cancellation; any other status
    /// passes.
    /// </summary>
    private static void EnsureOpen(OrderDto order)
    {
        if (order.Status is OrderStatus.Completed or OrderStatus.Cancelled)
        {
            throw new OfflineUnavailableException("This order is closed and cannot be changed.");
        }
    }
}
