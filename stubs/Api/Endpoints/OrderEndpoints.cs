// Stands in for the backend API of the POS app: orders, the offline-sync batch and the devices
// that send it, delivery assignments and drivers, and customers' delivery addresses.
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.CustomerAddresses;
using WelbeRa.Shared.Models.POS.Customers;
using WelbeRa.Shared.Models.POS.Delivery;
using WelbeRa.Shared.Models.POS.Devices;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.Payments;
using WelbeRa.Shared.Models.POS.Sync;
using static WelbeRa.Shared.Models.Common.ApiErrorCodes;

namespace WelbeRa.Stubs.Api.Endpoints;

public static partial class OrderEndpoints
{
    private static readonly DeliveryStatus[] OnTheWay = [DeliveryStatus.PickedUp, DeliveryStatus.InTransit];
    private static readonly DeliveryStatus[] WithDriver = [DeliveryStatus.Assigned, DeliveryStatus.Accepted, .. OnTheWay];

    public static void Map(WebApplication app, Store s, Kitchen kitchen)
    {
        // Orders still moving: not completed, cancelled or voided.
        app.MapGet("api/pos/orders/active", (HttpContext ctx) => s.Bare(() =>
        {
            var branchId = ctx.QGuid("branchId");
            return s.Orders.Where(o => (branchId is null || o.BranchId == branchId)
                    && o.Status is not (OrderStatus.Completed or OrderStatus.Cancelled or OrderStatus.Voided))
                .OrderBy(o => o.CreatedOn).Select(o => OrderDto(s, o)).ToList();
        }));
        app.MapGet("api/pos/orders/{id:guid}", (Guid id) => s.Bare(() => OrderDto(s, FindOrder(s, id))));

        MapSync(app, s, kitchen);
        MapDelivery(app, s, kitchen);
        MapSettlement(app, s);

        app.MapGet("api/pos/customers/{id:guid}", (Guid id) => s.Bare(() =>
        {
            var c = FindCustomer(s, id);
            return new CustomerDto { FullName = c.FullName, PhoneNumber = c.PhoneNumber, Addresses = c.Addresses.Select(a => AddressDto(s, a)).ToList() };
        }));

        // The first address, or one marked so, becomes the default for delivery.
        app.MapPost("api/pos/customers/{id:guid}/addresses", (Guid id, CreateCustomerAddressRequest req) => s.Bare(() =>
        {
            var c = FindCustomer(s, id);
            if (string.IsNullOrWhiteSpace(req.AddressLine1)) throw Refusal.Invalid("addressLine1", "The address line is required.");
            if (req.AreaId is { } areaId && Area(s, areaId) is null) throw Refusal.Invalid("areaId", "The area is not known.");
            var a = Reply.Shape<Address>(req);
            a.Id = Guid.NewGuid();
            a.IsDefaultDelivery |= c.Addresses.Count == 0;
            if (a.IsDefaultDelivery) c.Addresses.ForEach(x => x.IsDefaultDelivery = false);
            c.Addresses.Add(a);
            return AddressDto(s, a);
        }));
    }

    // ---------------------------------------------------------------- orders

    public static OrderDto OrderDto(Store s, Order o) => new()
    {
        Id = o.Id, CreatedBy = o.CreatedBy, CreatedOn = o.CreatedOn, LastModifiedOn = o.LastModifiedOn, OrderNumber = o.Number,
        Type = o.Type, Source = o.Source, Status = o.Status, BranchId = o.BranchId, CustomerId = o.CustomerId,
        CustomerName = s.Customers.FirstOrDefault(c => c.Id == o.CustomerId)?.FullName, TableId = o.TableId, TableName = o.TableName,
        DeliveryAddressId = o.DeliveryAddressId, AssignedEmployeeId = o.CreatedBy.ToString(),
        Subtotal = o.Subtotal, TaxAmount = o.Tax, DiscountAmount = o.DiscountAmount, DiscountPercentage = o.DiscountPercentage,
        TipAmount = o.TipAmount, DeliveryCharge = o.DeliveryCharge, TotalAmount = o.Total, PaidAmount = o.Paid,
        BalanceDue = o.Total - o.Paid, IsPaid = o.Total - o.Paid <= 0, CompletedAt = o.CompletedAt, CancelledAt = o.CancelledAt,
        CancelledBy = o.CancelledBy, CancellationReason = o.CancellationReason, Notes = o.Notes, CustomerNotes = o.CustomerNotes,
        GuestCount = o.GuestCount, SentToKitchenAt = o.SentToKitchenAt, IsSentToKitchen = o.SentToKitchenAt is not null,
        KitchenDispatched = o.SentToKitchenAt is not null,
        Items = o.Items.Select((l, i) => new OrderItemDto
        {
            Id = l.Id, OrderId = o.Id, MenuItemId = l.MenuItemId, Name = l.Name, Notes = l.Notes, Quantity = l.Quantity,
            UnitPrice = l.UnitPrice, OriginalUnitPrice = l.OriginalUnitPrice, TaxRate = l.TaxRate, Subtotal = o.LineTotal(l),
            TaxAmount = o.LineTotal(l) * l.TaxRate / 100, Total = o.LineTotal(l) * (1 + l.TaxRate / 100),
            Status = l.Voided ? OrderItemStatus.Voided : OrderItemStatus.Pending, DisplayOrder = i + 1, CourseNumber = l.CourseNumber,
            KitchenStationId = l.KitchenStationId, SentToKitchenAt = l.SentToKitchenAt, CreatedBy = o.CreatedBy, CreatedOn = o.CreatedOn,
            Modifiers = l.Modifiers.Select(m => new OrderItemModifierDto
            {
                Id = m.Id, OrderItemId = l.Id, ModifierId = m.ModifierId, Name = m.Name, Quantity = m.Quantity, UnitPrice = m.UnitPrice,
                TotalPrice = m.IsFree ? 0 : m.UnitPrice * m.Quantity, IsFree = m.IsFree, FreeReason = m.FreeReason, Notes = m.Notes
            }).ToList()
        }).ToList(),
        Payments = o.Payments.Select(p => new PaymentDto
        {
            Id = p.Id, OrderId = o.Id, PaymentMethodId = p.MethodId, Amount = p.Amount, Status = PaymentStatusDto.Completed,
            PaymentMethodName = s.PaymentMethods.FirstOrDefault(m => m.Id == p.MethodId)?.Name ?? "",
            ReferenceNumber = p.ReferenceNumber ?? "", Notes = p.Notes, PaymentDate = p.CreatedOn, ProcessedOn = p.CreatedOn,
            CreatedOn = p.CreatedOn, CreatedBy = p.CreatedBy
        }).ToList()
    };

    internal static Order FindOrder(Store s, Guid id) => s.Orders.FirstOrDefault(o => o.Id == id) ?? throw Refusal.NotFound("The order");

    /// <summary>An order that can still be added to, paid or voided: neither cancelled, voided nor completed.</summary>
    internal static Order OpenOrder(Store s, Guid id)
    {
        var o = FindOrder(s, id);
        if (!o.IsLive) throw new Refusal(Pos.OrderCancelled, $"Order {o.Number} was cancelled.");
        NotCompleted(o);
        return o;
    }

    internal static void SetStatus(Store s, Kitchen kitchen, Order o, OrderStatus status)
    {
        (o.Status, o.LastModifiedOn) = (status, s.Now);
        if (status == OrderStatus.Completed) o.CompletedAt = s.Now;
        kitchen.StatusChanged(o);
    }

    // ---------------------------------------------------------------- offline sync and devices

    private static void MapSync(WebApplication app, Store s, Kitchen kitchen)
    {
        // A device is numbered in the order it first registers; its code prefixes its order numbers.
        app.MapPost("api/pos/devices/register", (HttpContext ctx, RegisterPosDeviceRequest req) => s.Bare(() =>
        {
            if (req.DeviceKey == Guid.Empty) throw Refusal.Invalid("deviceKey", "The device key is required.");
            if (s.BranchById(req.BranchId) is null) throw Refusal.NotFound("The branch");
            if (s.UserById(ctx.Me().UserId)?.BranchIds.Contains(req.BranchId) == true)
                s.SessionBranches[ctx.Me().Session] = req.BranchId;
            var d = s.Devices.FirstOrDefault(x => x.DeviceKey == req.DeviceKey);
            if (d is null)
                s.Devices.Add(d = new Device { Id = Guid.NewGuid(), DeviceKey = req.DeviceKey, Number = s.Devices.Count + 1 });
            (d.BranchId, d.Platform, d.AppVersion, d.LastSeenAt) = (req.BranchId, req.Platform, req.AppVersion, s.Now);
            return DeviceDto(s, d);
        }));

        app.MapPost("api/pos/devices/heartbeat", (PosDeviceHeartbeatRequest req) => s.Bare(() =>
        {
            var d = s.Devices.FirstOrDefault(x => x.DeviceKey == req.DeviceKey) ?? throw Refusal.NotFound("The device");
            (d.PendingCount, d.RejectedCount, d.OfflineSince) = (req.PendingCount, req.RejectedCount, req.OfflineSince);
            d.LastHeartbeatAt = d.LastSeenAt = s.Now;
            return DeviceDto(s, d);
        }));

        // Entries are applied in order, each answered on its own; a refused entry does not stop the rest.
        app.MapPost("api/pos/sync/batch", (PosSyncBatchRequest req) => s.Bare(() =>
        {
            var device = s.Devices.FirstOrDefault(x => x.DeviceKey == req.DeviceKey)
                ?? throw new Refusal(Pos.SyncDeviceUnknown, "This device is not registered; register it before sending sales.");
            device.LastSeenAt = s.Now;
            var result = new PosSyncBatchResult { ServerTime = s.Now };
            foreach (var entry in req.Entries)
            {
                var answer = new PosSyncEntryResult { EntryId = entry.EntryId, Outcome = PosSyncEntryOutcome.Applied };
                try
                {
                    if (s.AppliedSyncEntries.Contains(entry.EntryId)) answer.Outcome = PosSyncEntryOutcome.Duplicate;
                    else
                    {
                        Apply(s, kitchen, device, entry, answer);
                        s.AppliedSyncEntries.Add(entry.EntryId);
                    }
                }
                catch (Refusal r)
                {
                    (answer.Outcome, answer.ErrorCode, answer.Message) = (PosSyncEntryOutcome.Rejected, r.Code, r.Message);
                }
                result.Entries.Add(answer);
            }
            result.LastOrderNumber = device.LastOrderNumber;
            return result;
        }));
    }

    private static void Apply(Store s, Kitchen kitchen, Device device, PosSyncEntry e, PosSyncEntryResult answer)
    {
        var by = s.UserById(e.PerformedByUserId);
        if (by is null || !by.BranchIds.Contains(device.BranchId))
            throw new Refusal(Pos.SyncPerformerNotAllowed, "The user who made this change does not work at this branch.");
        if (e.Kind == PosSyncEntryKind.CreateOrder)
        {
            var c = e.CreateOrder ?? throw new Refusal(Pos.SyncEntryInvalid, "The order is missing from the entry.");
            if (s.Orders.Any(o => o.Id == e.OrderId)) throw new Refusal(Pos.SyncOrderIdTaken, "Another order already has this id.");
            if (!c.OrderNumber.StartsWith(device.Code + "-"))
                throw new Refusal(Pos.SyncOrderNumberMismatch, $"Order {c.OrderNumber} does not carry this device's code {device.Code}.");
            if (s.BusinessDays.FirstOrDefault(d => d.Id == c.BusinessDayId) is not { } day || day.BranchId != c.BranchId)
                throw new Refusal(Pos.BusinessDayNotOpen, "The order's business day is not known at its branch.");
            var order = new Order
            {
                Id = e.OrderId, Number = c.OrderNumber, BranchId = c.BranchId, BusinessDayId = c.BusinessDayId, Type = c.Type,
                Source = OrderSource.Pos, Status = OrderStatus.Pending, CustomerId = c.CustomerId, TableId = c.TableId,
                DeliveryAddressId = c.DeliveryAddressId, DeliveryCharge = c.DeliveryCharge, GuestCount = c.GuestCount, Notes = c.Notes,
                CustomerNotes = c.CustomerNotes, DiscountAmount = c.DiscountAmount, DiscountPercentage = c.DiscountPercentage,
                CreatedBy = by.Id, CreatedOn = e.OccurredAt
            };
            order.Items.AddRange(c.Items.Select(l => ToLine(s, l, c.KitchenTicketPrinted ? e.OccurredAt : null, answer)));
            s.Orders.Add(order);
            device.LastOrderNumber = Math.Max(device.LastOrderNumber, c.Sequence);
            if (c.KitchenTicketPrinted) ToKitchen(kitchen, order, e.OccurredAt);
            return;
        }

        var o = s.Orders.FirstOrDefault(x => x.Id == e.OrderId) ?? throw new Refusal(Pos.SyncOrderNotFound, "The order is not known to the server.");
        if (o.Status is OrderStatus.Cancelled or OrderStatus.Voided) throw new Refusal(Pos.OrderCancelled, $"Order {o.Number} was cancelled.");
        Line FindLine(Guid id) => o.Items.FirstOrDefault(l => l.Id == id && !l.Voided)
            ?? throw new Refusal(Pos.OrderItemVoided, "The order line is not there or was voided.");
        o.LastModifiedOn = s.Now;
        switch (e.Kind)
        {
            case PosSyncEntryKind.AddItems when e.AddItems is { } add:
                NotCompleted(o);
                o.Items.AddRange(add.Items.Select(l => ToLine(s, l, add.KitchenTicketPrinted ? e.OccurredAt : null, answer)).ToList());
                if (add.KitchenTicketPrinted) ToKitchen(kitchen, o, e.OccurredAt);
                break;
            case PosSyncEntryKind.UpdateItemQuantity when e.UpdateItemQuantity is { } q:
                NotCompleted(o);
                if (q.Quantity <= 0) throw Refusal.Invalid("quantity", "The quantity must be greater than zero.");
                FindLine(q.OrderItemId).Quantity = q.Quantity;
                break;
            case PosSyncEntryKind.VoidItem when e.VoidItem is { } v:
                NotCompleted(o);
                FindLine(v.OrderItemId).Voided = true;
                break;
            case PosSyncEntryKind.AddPayment when e.AddPayment is { } p:
                if (o.Payments.Any(x => x.Id == p.PaymentId))
                {
                    answer.Outcome = PosSyncEntryOutcome.Duplicate;
                    return;
                }
                if (p.Amount <= 0) throw Refusal.Invalid("amount", "The payment amount must be greater than zero.");
                var method = s.PaymentMethods.FirstOrDefault(m => m.Id == p.PaymentMethodId && m.IsActive)
                    ?? throw new Refusal(Pos.SyncEntryInvalid, "The payment method is not known or not active.");
                var pay = new Payment
                {
                    Id = p.PaymentId, MethodId = method.Id, Amount = p.Amount, ReferenceNumber = p.ReferenceNumber, Notes = p.Notes,
                    DrawerId = method.Code == "CASH" ? p.CashDrawerId : null, CreatedOn = e.OccurredAt, CreatedBy = by.Id
                };
                o.Payments.Add(pay);
                if (pay.DrawerId is not null) s.AddCashSale(o, pay);
                // Paid in full: the sale is done, except a delivery, which is done when delivered.
                if (o.Paid >= o.Total && o.Type != OrderType.Delivery && o.Status != OrderStatus.Completed)
                    SetStatus(s, kitchen, o, OrderStatus.Completed);
                break;
            case PosSyncEntryKind.CancelOrder when e.CancelOrder is { } cancel:
                NotCompleted(o);
                (o.CancelledAt, o.CancelledBy, o.CancellationReason) = (e.OccurredAt, by.Id, cancel.Reason);
                SetStatus(s, kitchen, o, OrderStatus.Cancelled);
                break;
            default:
                throw new Refusal(Pos.SyncEntryInvalid, $"The {e.Kind} entry carries no {e.Kind} details.");
        }
    }

    internal static void NotCompleted(Order o)
    {
        if (o.Status == OrderStatus.Completed) throw new Refusal(Pos.OrderAlreadyCompleted, $"Order {o.Number} is already completed.");
    }

    /// <summary>An order reaches the kitchen the first time a ticket for it is sent.</summary>
    internal static void ToKitchen(Kitchen kitchen, Order o, DateTime at)
    {
        if (o.SentToKitchenAt is not null) return;
        o.SentToKitchenAt = at;
        kitchen.OrderAppeared(o);
    }

    /// <summary>The till's price is kept; a price that differs from today's menu is reported back.</summary>
    internal static Line ToLine(Store s, PosSyncOrderLine l, DateTime? sentToKitchen, PosSyncEntryResult answer)
    {
        var item = s.MenuItems.FirstOrDefault(m => m.Id == l.MenuItemId)
            ?? throw new Refusal(Pos.SyncEntryInvalid, "A line names a menu item that does not exist.");
        if (l.Quantity <= 0) throw Refusal.Invalid("quantity", $"{item.Name}: the quantity must be greater than zero.");
        var listPrice = l.OriginalUnitPrice ?? l.UnitPrice;
        if (listPrice != item.Price)
            answer.Differences.Add(new PosSyncPriceDifference { ItemId = item.Id, Kind = "Item", Name = item.Name, Charged = listPrice, Current = item.Price });
        var modifiers = s.ModifierGroups.SelectMany(g => g.Modifiers);
        return new Line
        {
            Id = l.Id, MenuItemId = item.Id, Name = item.Name, Quantity = l.Quantity, UnitPrice = l.UnitPrice,
            OriginalUnitPrice = l.OriginalUnitPrice, TaxRate = l.TaxRate, Notes = l.Notes, CourseNumber = l.CourseNumber,
            SentToKitchenAt = sentToKitchen,
            Modifiers = l.Modifiers.Select(m =>
            {
                var known = modifiers.FirstOrDefault(x => x.Id == m.ModifierId)
                    ?? throw new Refusal(Pos.SyncEntryInvalid, $"{item.Name}: a modifier that does not exist.");
                if (!m.IsFree && m.UnitPrice != known.PriceAdjustment)
                    answer.Differences.Add(new PosSyncPriceDifference { ItemId = known.Id, Kind = "Modifier", Name = known.Name, Charged = m.UnitPrice, Current = known.PriceAdjustment });
                return new LineModifier
                {
                    Id = Guid.NewGuid(), ModifierId = known.Id, Name = known.Name, Quantity = m.Quantity, UnitPrice = m.UnitPrice,
                    IsFree = m.IsFree, FreeReason = m.FreeReason, Notes = m.Notes
                };
            }).ToList()
        };
    }

    private static PosDeviceDto DeviceDto(Store s, Device d) => new()
    {
        Id = d.Id, DeviceKey = d.DeviceKey, Number = d.Number, Code = d.Code, BranchId = d.BranchId, Platform = d.Platform,
        AppVersion = d.AppVersion, LastSeenAt = d.LastSeenAt, LastOrderNumber = d.LastOrderNumber, PendingCount = d.PendingCount,
        RejectedCount = d.RejectedCount, OfflineSince = d.OfflineSince, LastHeartbeatAt = d.LastHeartbeatAt,
        HasUnsyncedWork = d.PendingCount + d.RejectedCount > 0,
        IsSilent = (d.LastHeartbeatAt ?? d.LastSeenAt) < s.Now.AddMinutes(-10)
    };

    // ---------------------------------------------------------------- delivery

    private static void MapDelivery(WebApplication app, Store s, Kitchen kitchen)
    {
        const string Base = "api/pos/delivery/assignments";
        app.MapGet("api/pos/delivery/dashboard", (HttpContext ctx) => s.Bare(() =>
        {
            var branchId = ctx.QGuid("branchId");
            var list = s.Assignments.Where(a => branchId is null || s.Orders.Any(o => o.Id == a.OrderId && o.BranchId == branchId)).ToList();
            var today = list.Where(a => DateOnly.FromDateTime(TimeZoneInfo.ConvertTimeFromUtc(a.CreatedOn, s.Tenant.TimeZone)) == s.Today).ToList();
            var delivered = today.Where(a => a.State == DeliveryStatus.Delivered && a.DeliveredAt is not null).ToList();
            List<DeliveryAssignmentDto> In(params DeliveryStatus[] states) =>
                list.Where(a => states.Contains(a.State)).OrderBy(a => a.CreatedOn).Select(a => AssignmentDto(s, a)).ToList();
            return new DeliveryDashboardDto
            {
                PendingDeliveries = In(DeliveryStatus.Pending),
                AssignedDeliveries = In(DeliveryStatus.Assigned, DeliveryStatus.Accepted),
                InTransitDeliveries = In(OnTheWay),
                AvailableDrivers = s.Drivers.Select(d => DriverDto(s, d)).Where(d => d.IsActive && d.Status == DriverStatus.Available).ToList(),
                Stats = new DeliveryStatsDto
                {
                    TotalDeliveriesToday = today.Count, DeliveredToday = delivered.Count,
                    FailedToday = today.Count(a => a.State == DeliveryStatus.Failed),
                    PendingCount = list.Count(a => a.State == DeliveryStatus.Pending),
                    AssignedCount = list.Count(a => a.State is DeliveryStatus.Assigned or DeliveryStatus.Accepted),
                    InTransitCount = list.Count(a => OnTheWay.Contains(a.State)),
                    AverageDeliveryTimeMinutes = delivered.Count == 0 ? 0
                        : Math.Round(delivered.Average(a => (a.DeliveredAt!.Value - (a.AssignedAt ?? a.CreatedOn)).TotalMinutes), 1),
                    DeliveriesByStatus = list.GroupBy(a => a.State).ToDictionary(g => g.Key, g => g.Count())
                }
            };
        }));

        app.MapGet(Base + "/by-order/{orderId:guid}", (Guid orderId) => s.Bare(() =>
            AssignmentDto(s, s.Assignments.Where(a => a.OrderId == orderId).MaxBy(a => a.CreatedOn)
                ?? throw Refusal.NotFound("A delivery assignment for this order"))));

        app.MapPost(Base, (HttpContext ctx, CreateDeliveryAssignmentRequest req) => s.Bare(() =>
        {
            var order = FindOrder(s, req.OrderId);
            if (order.Type != OrderType.Delivery) throw new Refusal(Pos.OrderNotDelivery, $"Order {order.Number} is not a delivery order.");
            if (!order.IsLive) throw new Refusal(Pos.OrderCancelled, $"Order {order.Number} was cancelled.");
            NotCompleted(order);
            if (s.Assignments.Any(a => a.OrderId == order.Id && a.State is not DeliveryStatus.Failed))
                throw new Refusal(Conflict, $"Order {order.Number} already has a delivery assignment.", 409);
            var a = new Assignment
            {
                Id = Guid.NewGuid(), OrderId = order.Id, ZoneId = req.ZoneId, Fee = req.DeliveryFee, Notes = req.Notes,
                State = DeliveryStatus.Pending, CreatedOn = s.Now, CreatedBy = ctx.Me().UserId
            };
            s.Assignments.Add(a);
            return AssignmentDto(s, a);
        }));

        app.MapPost(Base + "/{id:guid}/assign-driver", (Guid id, AssignDriverRequest req) => s.Bare(() =>
        {
            var a = FindAssignment(s, id);
            if (req.DeliveryAssignmentId != Guid.Empty && req.DeliveryAssignmentId != id)
                throw Refusal.Invalid("deliveryAssignmentId", "The assignment id in the URL does not match the body.");
            if (a.State is DeliveryStatus.Delivered or DeliveryStatus.Failed) throw Finalized();
            if (OnTheWay.Contains(a.State)) throw new Refusal(Pos.DeliveryNotPending, "The order is already on its way.");
            var driver = s.Drivers.FirstOrDefault(d => d.Id == req.DriverId) ?? throw Refusal.NotFound("The driver");
            if (!driver.IsActive) throw new Refusal(Pos.DriverNotActive, $"{driver.FullName} is not an active driver.");
            if (driver.OffDuty) throw new Refusal(Pos.DriverNotAvailable, $"{driver.FullName} is off duty.");
            (a.DriverId, a.State, a.AssignedAt, a.LastModifiedOn) = (driver.Id, DeliveryStatus.Assigned, s.Now, s.Now);
            return AssignmentDto(s, a);
        }));

        app.MapPost(Base + "/{id:guid}/picked-up", (Guid id) => s.Bare(() =>
        {
            var a = FindAssignment(s, id);
            if (a.State is DeliveryStatus.Delivered or DeliveryStatus.Failed) throw Finalized();
            if (a.State is not (DeliveryStatus.Assigned or DeliveryStatus.Accepted))
                throw new Refusal(a.State == DeliveryStatus.Pending ? Pos.DeliveryNotAssigned : Pos.DeliveryNotReadyForPickup,
                    a.State == DeliveryStatus.Pending ? "No driver has been assigned yet." : "The order has already been picked up.");
            (a.State, a.PickedUpAt, a.LastModifiedOn) = (DeliveryStatus.PickedUp, s.Now, s.Now);
            SetStatus(s, kitchen, FindOrder(s, a.OrderId), OrderStatus.OutForDelivery);
            return AssignmentDto(s, a);
        }));

        app.MapPost(Base + "/{id:guid}/delivered", (Guid id) => s.Bare(() =>
        {
            var a = FindAssignment(s, id);
            if (!OnTheWay.Contains(a.State))
                throw new Refusal(Pos.DeliveryNotDeliverable, "Only an order that has been picked up can be delivered.");
            (a.State, a.DeliveredAt, a.LastModifiedOn) = (DeliveryStatus.Delivered, s.Now, s.Now);
            SetStatus(s, kitchen, FindOrder(s, a.OrderId), OrderStatus.Completed);
            return AssignmentDto(s, a);
        }));

        app.MapGet("api/pos/delivery-drivers", (HttpContext ctx) => s.Bare(() => ctx.Page(
            s.Drivers.OrderBy(d => d.FullName).Select(d => DriverDto(s, d)).Where(d =>
                (ctx.QBool("isActive") is not { } active || d.IsActive == active)
                && (ctx.QEnum<DriverStatus>("status") is not { } st || d.Status == st)
                && (ctx.Q("searchTerm") is not { } term || d.FullName.Contains(term, StringComparison.OrdinalIgnoreCase))))));

        app.MapGet("api/pos/delivery-drivers/available", () => s.Env(() =>
            s.Drivers.Select(d => DriverDto(s, d)).Where(d => d.IsActive && d.Status == DriverStatus.Available).OrderBy(d => d.FullName).ToList()));
    }

    private static Refusal Finalized() => new(Pos.DeliveryAlreadyFinalized, "This delivery is already finished.");

    private static Assignment FindAssignment(Store s, Guid id) =>
        s.Assignments.FirstOrDefault(a => a.Id == id) ?? throw Refusal.NotFound("The delivery assignment");

    /// <summary>A driver is offline when off duty or inactive, on delivery while carrying an order.</summary>
    private static DeliveryDriverDto DriverDto(Store s, Driver d)
    {
        var carrying = s.Assignments.Count(a => a.DriverId == d.Id && WithDriver.Contains(a.State));
        return new DeliveryDriverDto
        {
            Id = d.Id, FullName = d.FullName, PhoneNumber = d.PhoneNumber, IsActive = d.IsActive, CurrentAssignmentCount = carrying,
            Status = d.OffDuty || !d.IsActive ? DriverStatus.Offline : carrying > 0 ? DriverStatus.OnDelivery : DriverStatus.Available,
            VehicleType = d.VehicleType, VehiclePlateNumber = d.VehiclePlateNumber
        };
    }

    private static DeliveryAssignmentDto AssignmentDto(Store s, Assignment a)
    {
        var o = FindOrder(s, a.OrderId);
        var customer = s.Customers.FirstOrDefault(c => c.Id == o.CustomerId);
        var address = customer?.Addresses.FirstOrDefault(x => x.Id == o.DeliveryAddressId);
        var driver = s.Drivers.FirstOrDefault(d => d.Id == a.DriverId);
        return new DeliveryAssignmentDto
        {
            Id = a.Id, CreatedBy = a.CreatedBy, CreatedOn = a.CreatedOn, LastModifiedOn = a.LastModifiedOn, OrderId = a.OrderId,
            DriverId = a.DriverId, ZoneId = a.ZoneId, Status = a.State, AssignedAt = a.AssignedAt,
            PickedUpAt = a.PickedUpAt, DeliveredAt = a.DeliveredAt, FailedAt = a.FailedAt, FailureReason = a.FailureReason,
            Notes = a.Notes, ActualDeliveryFee = a.Fee ?? o.DeliveryCharge, OrderNumber = o.Number, CustomerName = customer?.FullName,
            CustomerPhone = customer?.PhoneNumber, DeliveryAddress = address is null ? null : string.Join(", ",
                new[] { address.AddressLine1, address.AddressLine2, AddressDto(s, address).AreaName }.Where(x => !string.IsNullOrWhiteSpace(x))),
            DriverName = driver?.FullName, DriverPhone = driver?.PhoneNumber, OrderTotal = o.Total,
            ItemCount = (int)o.Items.Where(l => !l.Voided).Sum(l => l.Quantity), IsPaid = o.Paid >= o.Total
        };
    }

    // ---------------------------------------------------------------- customers

    private static Customer FindCustomer(Store s, Guid id) => s.Customers.FirstOrDefault(c => c.Id == id) ?? throw Refusal.NotFound("The customer");

    private static Area? Area(Store s, Guid id) => s.Areas.Values.SelectMany(g => g).SelectMany(g => g.Areas).FirstOrDefault(a => a.Id == id);

    private static CustomerAddressDto AddressDto(Store s, Address a) => new()
    {
        Id = a.Id, AddressLine1 = a.AddressLine1, AddressLine2 = a.AddressLine2, City = a.City,
        AreaName = (a.AreaId is { } id ? Area(s, id)?.Name : null) ?? a.City, IsDefaultDelivery = a.IsDefaultDelivery
    };
}
