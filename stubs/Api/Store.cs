// Stands in for the backend API of the POS app: the in-memory state it serves, started from
// seed.json, and the figures it computes from that state (drawer balances, shift times, day totals).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using WelbeRa.Shared.Constants;
using WelbeRa.Shared.Contracts.Enums.Common;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Models.POS.Printing;
using WelbeRa.Shared.Models.POS.Settings;
using WelbeRa.Shared.Models.POS.UserPin;

namespace WelbeRa.Stubs.Api;

/// <summary>
/// Everything the stand-in knows. Handlers run one at a time under a lock on this object (see
/// <see cref="Reply"/>), so the lists need no further guarding.
/// </summary>
public class Store
{
    public Tenant Tenant { get; set; } = new();
    public List<Branch> Branches { get; set; } = [];
    public List<User> Users { get; set; } = [];
    public List<BusinessDay> BusinessDays { get; set; } = [];
    public List<Drawer> Drawers { get; set; } = [];
    public List<CashTx> CashTransactions { get; set; } = [];
    public List<Shift> Shifts { get; set; } = [];
    public List<Order> Orders { get; set; } = [];
    public List<Assignment> Assignments { get; set; } = [];
    public List<Driver> Drivers { get; set; } = [];
    public List<Customer> Customers { get; set; } = [];
    public Dictionary<string, List<AreaGroup>> Areas { get; set; } = [];
    public List<ExpenseCategory> ExpenseCategories { get; set; } = [];
    public List<Expense> Expenses { get; set; } = [];
    public List<Advance> Advances { get; set; } = [];
    public List<Supplier> Suppliers { get; set; } = [];
    public List<MenuCategory> MenuCategories { get; set; } = [];
    public List<MenuItem> MenuItems { get; set; } = [];
    public List<ModifierGroup> ModifierGroups { get; set; } = [];
    public List<PaymentMethod> PaymentMethods { get; set; } = [];
    public List<Printer> Printers { get; set; } = [];
    public ReceiptSettingsDto ReceiptSettings { get; set; } = new();
    public PosTenantSettingDto TenantSettings { get; set; } = new();
    public List<Device> Devices { get; set; } = [];
    public List<WelbeRa.Shared.Models.POS.Delivery.DriverCashSettlementDto> Settlements { get; set; } = [];
    public List<Table> Tables { get; set; } = [];
    [JsonIgnore] public HashSet<Guid> AppliedSyncEntries { get; } = [];
    [JsonIgnore] public HashSet<string> UsedRefreshTokens { get; } = [];
    /// <summary>
    /// Sign-in sessions bound to the branch their terminal registered for: an email sign-in is for the
    /// user's default branch until the terminal set up for another one registers.
    /// </summary>
    [JsonIgnore] public Dictionary<Guid, Guid> SessionBranches { get; } = [];

    /// <summary>Web JSON with enums by name, as the SDK's ApiClient writes and reads them.</summary>
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() }
    };

    public static Store Load(string path)
    {
        var text = File.ReadAllText(path);
        var tenant = JsonNode.Parse(text, documentOptions: new() { CommentHandling = JsonCommentHandling.Skip })?["tenant"];
        var zone = new Tenant { TimeZoneId = (string?)tenant?["timeZoneId"] ?? "UTC" }.TimeZone;
        var options = new JsonSerializerOptions(Json)
        {
            ReadCommentHandling = JsonCommentHandling.Skip, Converters = { new SeedTime(), new SeedDate(zone) }
        };
        var store = JsonSerializer.Deserialize<Store>(text, options)!;
        store.TenantSettings.TenantId = store.Tenant.Id;
        // Cash payments recorded in the seed go through the drawer like any other payment.
        foreach (var order in store.Orders)
            foreach (var pay in order.Payments.Where(p => p.DrawerId is not null))
                store.AddCashSale(order, pay);
        return store;
    }

    public DateTime Now => DateTime.UtcNow;

    /// <summary>The tenant's calendar date (business dates are local dates).</summary>
    public DateOnly Today => DateOnly.FromDateTime(TimeZoneInfo.ConvertTimeFromUtc(Now, Tenant.TimeZone));

    public User? UserById(Guid id) => Users.FirstOrDefault(u => u.Id == id);
    public string? NameOf(Guid? id) => id is { } g ? UserById(g)?.FullName : null;
    public Branch? BranchById(Guid id) => Branches.FirstOrDefault(b => b.Id == id);
    public BusinessDay? OpenDay(Guid branchId) => BusinessDays.FirstOrDefault(d => d.BranchId == branchId && d.State == DayState.Open);
    public IEnumerable<CashTx> TxOf(Drawer d) => CashTransactions.Where(t => t.DrawerId == d.Id);

    /// <summary>The float plus every movement since; the opening and closing records are not movements.</summary>
    public decimal Expected(Drawer d) => d.StartingAmount
        + TxOf(d).Where(t => t.Type is not (CashTransactionType.DayOpened or CashTransactionType.DayClosed)).Sum(t => t.Amount);

    public decimal Variance(Drawer d) => d.ActualAmount is { } actual ? actual - Expected(d) : 0;

    /// <summary>Breaks taken so far, the one running now included.</summary>
    public double BreakMinutes(Shift s) => s.BreakMinutes + (s.BreakStartedAt is { } b ? (Now - b).TotalMinutes : 0);

    public double WorkedHours(Shift s) => Math.Max(0, ((s.EndedAt ?? Now) - s.StartedAt).TotalHours - BreakMinutes(s) / 60);

    /// <summary>Orders the employee took in the branch while the shift ran.</summary>
    public IEnumerable<Order> OrdersOf(Shift s) => Orders.Where(o => o.BranchId == s.BranchId && o.CreatedBy == s.EmployeeId
        && o.CreatedOn >= s.StartedAt && o.CreatedOn <= (s.EndedAt ?? Now));

    public IEnumerable<Order> OrdersOf(BusinessDay d) => Orders.Where(o => o.BusinessDayId == d.Id);

    public bool IsManager(User u) => u.DutySet.Contains(PosDuties.ApproveExceptions);

    public const int MaxPinAttempts = 3;
    public static readonly TimeSpan PinLockout = TimeSpan.FromMinutes(5);

    /// <summary>
    /// Checks a PIN (or a password) and counts the misses: the third wrong one in a row locks the
    /// user's PIN sign-in for five minutes. The answer has the shape the app's PIN dialogs read.
    /// </summary>
    public ValidateUserPinResponse CheckPin(User u, string? given, bool password = false)
    {
        var what = password ? "password" : "PIN";
        var r = new ValidateUserPinResponse { UserId = u.Id, UserName = u.FullName, HasManagerRole = IsManager(u) };
        if (u.PinLockedUntil > Now)
        {
            r.IsLocked = true;
            r.ErrorMessage = $"Too many wrong attempts. Try again in {Math.Ceiling((u.PinLockedUntil.Value - Now).TotalMinutes)} minute(s).";
        }
        else if (!string.IsNullOrEmpty(given) && given == (password ? u.Password : u.Pin))
        {
            u.FailedPinAttempts = 0;
            r.IsValid = true;
            r.RemainingAttempts = MaxPinAttempts;
        }
        else if (++u.FailedPinAttempts >= MaxPinAttempts)
        {
            u.FailedPinAttempts = 0;
            u.PinLockedUntil = Now + PinLockout;
            r.IsLocked = true;
            r.ErrorMessage = $"Too many wrong attempts. Locked for {PinLockout.TotalMinutes} minutes.";
        }
        else
        {
            r.RemainingAttempts = MaxPinAttempts - u.FailedPinAttempts;
            r.ErrorMessage = $"Wrong {what}. {r.RemainingAttempts} attempt(s) left.";
        }
        return r;
    }

    /// <summary>Records a cash payment taken into a drawer as a sale in that drawer.</summary>
    public void AddCashSale(Order order, Payment pay)
    {
        if (Drawers.All(d => d.Id != pay.DrawerId)) return;
        CashTransactions.Add(new CashTx
        {
            Id = Guid.NewGuid(), DrawerId = pay.DrawerId!.Value, OrderId = order.Id, Amount = pay.Amount,
            Type = order.Type == OrderType.Delivery ? CashTransactionType.DeliverySale : CashTransactionType.Sale,
            CreatedOn = pay.CreatedOn, CreatedBy = pay.CreatedBy
        });
    }

    /// <summary>
    /// Maps one of the stand-in's states onto the app's enum by name; a state the app's enum does
    /// not name travels as a number of its own (100 + its position), never as another member.
    /// </summary>
    public static TEnum As<TEnum>(Enum state) where TEnum : struct, Enum =>
        Enum.TryParse<TEnum>(state.ToString(), out var e) && Enum.IsDefined(e)
            ? e : (TEnum)Enum.ToObject(typeof(TEnum), 100 + Convert.ToInt32(state));

    /// <summary>Seed times: an ISO time, or "now", "now-03:00", "now-1.02:30" relative to start-up.</summary>
    private sealed class SeedTime : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
        {
            var s = reader.GetString()!;
            if (!s.StartsWith("now")) return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            var offset = s.Length > 3 ? TimeSpan.Parse(s[4..], CultureInfo.InvariantCulture) * (s[3] == '-' ? -1 : 1) : TimeSpan.Zero;
            return DateTime.UtcNow + offset;
        }

        public override void Write(Utf8JsonWriter w, DateTime v, JsonSerializerOptions o) => w.WriteStringValue(v);
    }

    /// <summary>Seed dates: yyyy-MM-dd, or "today", "today-1" in the tenant's time zone.</summary>
    private sealed class SeedDate(TimeZoneInfo zone) : JsonConverter<DateOnly>
    {
        public override DateOnly Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
        {
            var s = reader.GetString()!;
            if (!s.StartsWith("today")) return DateOnly.Parse(s, CultureInfo.InvariantCulture);
            var today = DateOnly.FromDateTime(TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone));
            return today.AddDays(s.Length > 5 ? int.Parse(s[5..], CultureInfo.InvariantCulture) : 0);
        }

        public override void Write(Utf8JsonWriter w, DateOnly v, JsonSerializerOptions o) => w.WriteStringValue(v.ToString("O"));
    }
}

public class Tenant
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public string TimeZoneId { get; set; } = "UTC";
    public Currency Currency { get; set; } = new();

    [JsonIgnore]
    public TimeZoneInfo TimeZone => TimeZoneInfo.TryFindSystemTimeZoneById(TimeZoneId, out var tz) ? tz : TimeZoneInfo.Utc;
}

public class Currency
{
    public Guid Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public string Symbol { get; set; } = "";
    public int DecimalPlaces { get; set; }
    public bool IsBaseCurrency { get; set; } = true;
    public bool IsActive { get; set; } = true;
}

public class Branch
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public string Code { get; set; } = "";
    public BranchType BranchType { get; set; }
    public string? Description { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Country { get; set; }
    public string? PostalCode { get; set; }
    public string? ContactPerson { get; set; }
    public string? ContactPhone { get; set; }
    public string? ContactEmail { get; set; }
    public bool IsActive { get; set; } = true;
    public bool TracksInventory { get; set; }
    public bool IsDeliverySupported { get; set; }
    public bool IsPickupSupported { get; set; }
    public bool IsDefault { get; set; }
    public bool KitchenDisplay { get; set; }
    public List<FloatDenominationItemDto> FloatDenominations { get; set; } = [];
    public bool RequireFloatVerification { get; set; } = true;
}

public class User
{
    public Guid Id { get; set; }
    public string UserName { get; set; } = "";
    public string Email { get; set; } = "";
    public string FullName { get; set; } = "";
    public string? Password { get; set; }
    public string? Pin { get; set; }
    public string Role { get; set; } = "";
    /// <summary>Duties beyond the role's; "Pos.*" names every duty of that prefix.</summary>
    public List<string> Duties { get; set; } = [];
    /// <summary>Permissions beyond the duties'; "POS.*" names every permission of that prefix.</summary>
    public List<string> Permissions { get; set; } = [];
    public List<Guid> BranchIds { get; set; } = [];
    public Guid DefaultBranchId { get; set; }
    public string? AvatarUrl { get; set; }
    [JsonIgnore] public int FailedPinAttempts { get; set; }
    [JsonIgnore] public DateTime? PinLockedUntil { get; set; }

    [JsonIgnore]
    public HashSet<string> DutySet => field ??= Expand(Duties, DutyCatalogue.All.Select(d => d.Code))
        .Concat(RoleTemplateCatalogue.All.FirstOrDefault(r => r.Code == Role) is { } role
            ? role.IncludesAllDuties ? DutyCatalogue.All.Select(d => d.Code) : role.Duties : [])
        .ToHashSet(StringComparer.Ordinal);

    [JsonIgnore]
    public SortedSet<string> PermissionSet => field ??= new(Expand(Permissions, PermissionConstants.GetAllPermissions())
        .Concat(DutyCatalogue.All.Where(d => DutySet.Contains(d.Code)).SelectMany(d => d.Permissions)), StringComparer.Ordinal);

    private static IEnumerable<string> Expand(IEnumerable<string> names, IEnumerable<string> known) => names.SelectMany(n =>
        n.EndsWith('*') ? known.Where(k => k.StartsWith(n[..^1], StringComparison.Ordinal) && !k.EndsWith('.')) : [n]);
}

public enum DayState { Open, Closed, PendingReview, Approved }

public class BusinessDay
{
    public Guid Id { get; set; }
    public Guid BranchId { get; set; }
    public DateOnly BusinessDate { get; set; }
    public DayState State { get; set; }
    public DateTime OpenedAt { get; set; }
    public Guid OpenedBy { get; set; }
    public DateTime? ClosedAt { get; set; }
    public Guid? ClosedBy { get; set; }
    public bool IsAutoClosed { get; set; }
    public string? OpeningNotes { get; set; }
    public string? ClosingNotes { get; set; }
    public string? ManagerNotes { get; set; }
    public Guid? ApprovedBy { get; set; }
    public decimal OpeningCashBalance { get; set; }
    public decimal? ActualFloatAmount { get; set; }
    public string? FloatDiscrepancyNotes { get; set; }
}

/// <summary>One drawer session: a register opened with a float and, later, counted and closed.</summary>
public class Drawer
{
    public Guid Id { get; set; }
    public Guid BranchId { get; set; }
    public Guid? BusinessDayId { get; set; }
    public string Name { get; set; } = "";
    public string? RegisterId { get; set; }
    public string? Description { get; set; }
    public CashDrawerStatus Status { get; set; }
    public Guid? AssignedEmployeeId { get; set; }
    public DateTime? OpenedAt { get; set; }
    public Guid? OpenedBy { get; set; }
    public DateTime? ClosedAt { get; set; }
    public Guid? ClosedBy { get; set; }
    public decimal StartingAmount { get; set; }
    public decimal? ActualAmount { get; set; }
    public string? Notes { get; set; }
    public string? ClosingNotes { get; set; }
    public DateTime CreatedOn { get; set; }
    public DateTime? LastModifiedOn { get; set; }
}

/// <summary>A drawer movement; Amount is signed (cash in positive, cash out negative).</summary>
public class CashTx
{
    public Guid Id { get; set; }
    public Guid DrawerId { get; set; }
    public CashTransactionType Type { get; set; }
    public decimal Amount { get; set; }
    public string? ReferenceNumber { get; set; }
    public Guid? OrderId { get; set; }
    public Guid? ApprovedBy { get; set; }
    public string? Notes { get; set; }
    public DateTime CreatedOn { get; set; }
    public Guid CreatedBy { get; set; }
}

public class Shift
{
    public Guid Id { get; set; }
    public int Number { get; set; }
    public Guid BranchId { get; set; }
    public Guid BusinessDayId { get; set; }
    public Guid EmployeeId { get; set; }
    public Guid? ClockedInBy { get; set; }
    public Guid? DrawerId { get; set; }
    public ShiftStatus Status { get; set; }
    public DateTime StartedAt { get; set; }
    public DateTime? EndedAt { get; set; }
    public DateTime? ScheduledStart { get; set; }
    public DateTime? ScheduledEnd { get; set; }
    public DateTime? BreakStartedAt { get; set; }
    /// <summary>Minutes of the breaks already ended.</summary>
    public double BreakMinutes { get; set; }
    public string? Notes { get; set; }
    public string? CloseNotes { get; set; }
    public string? TerminalId { get; set; }
}

public class Order
{
    public Guid Id { get; set; }
    public string Number { get; set; } = "";
    public Guid BranchId { get; set; }
    public Guid? BusinessDayId { get; set; }
    public OrderType Type { get; set; }
    public OrderSource Source { get; set; }
    public OrderStatus Status { get; set; }
    public Guid? CustomerId { get; set; }
    public Guid? TableId { get; set; }
    public string? TableName { get; set; }
    public Guid? DeliveryAddressId { get; set; }
    public Guid CreatedBy { get; set; }
    public DateTime CreatedOn { get; set; }
    public DateTime? LastModifiedOn { get; set; }
    public string? Notes { get; set; }
    public string? CustomerNotes { get; set; }
    public int GuestCount { get; set; } = 1;
    public decimal DiscountAmount { get; set; }
    public decimal DiscountPercentage { get; set; }
    public decimal TipAmount { get; set; }
    public decimal DeliveryCharge { get; set; }
    public DateTime? SentToKitchenAt { get; set; }
    public DateTime? CompletedAt { get; set; }
    public DateTime? CancelledAt { get; set; }
    public Guid? CancelledBy { get; set; }
    public string? CancellationReason { get; set; }
    public List<Line> Items { get; set; } = [];
    public List<Payment> Payments { get; set; } = [];

    // Totals, worked out the way the till works them out (OfflineOrderBook.Recalculate).
    public decimal LineTotal(Line l) => l.Voided ? 0 : l.Quantity * (l.UnitPrice + l.Modifiers.Sum(m => m.IsFree ? 0 : m.UnitPrice * m.Quantity));
    public decimal Subtotal => Items.Where(l => !l.Voided).Sum(LineTotal);
    public decimal Tax => Items.Where(l => !l.Voided).Sum(l => LineTotal(l) * l.TaxRate / 100);
    public decimal Discount => DiscountPercentage > 0 ? Subtotal * DiscountPercentage / 100 : DiscountAmount;
    public decimal Total => Subtotal + Tax - Discount + TipAmount + DeliveryCharge;
    public decimal Paid => Payments.Sum(p => p.Amount);
    public bool IsLive => Status is not (OrderStatus.Cancelled or OrderStatus.Voided);
}

public class Line
{
    public Guid Id { get; set; }
    public Guid MenuItemId { get; set; }
    public string Name { get; set; } = "";
    public decimal Quantity { get; set; } = 1;
    public decimal UnitPrice { get; set; }
    public decimal? OriginalUnitPrice { get; set; }
    public decimal TaxRate { get; set; }
    public string? Notes { get; set; }
    public bool Voided { get; set; }
    public int CourseNumber { get; set; } = 1;
    public Guid? KitchenStationId { get; set; }
    public DateTime? SentToKitchenAt { get; set; }
    public List<LineModifier> Modifiers { get; set; } = [];
}

public class LineModifier
{
    public Guid Id { get; set; }
    public Guid ModifierId { get; set; }
    public string Name { get; set; } = "";
    public decimal Quantity { get; set; } = 1;
    public decimal UnitPrice { get; set; }
    public bool IsFree { get; set; }
    public string? FreeReason { get; set; }
    public string? Notes { get; set; }
}

public class Payment
{
    public Guid Id { get; set; }
    public Guid MethodId { get; set; }
    public decimal Amount { get; set; }
    public string? ReferenceNumber { get; set; }
    public string? Notes { get; set; }
    public Guid? DrawerId { get; set; }
    public DateTime CreatedOn { get; set; }
    public Guid CreatedBy { get; set; }
}

public class Assignment
{
    public Guid Id { get; set; }
    public Guid OrderId { get; set; }
    public Guid? DriverId { get; set; }
    public Guid? ZoneId { get; set; }
    public DeliveryStatus State { get; set; }
    public DateTime? AssignedAt { get; set; }
    public DateTime? PickedUpAt { get; set; }
    public DateTime? DeliveredAt { get; set; }
    public DateTime? FailedAt { get; set; }
    public string? FailureReason { get; set; }
    public string? Notes { get; set; }
    public decimal? Fee { get; set; }
    public DateTime CreatedOn { get; set; }
    public Guid CreatedBy { get; set; }
    public DateTime? LastModifiedOn { get; set; }
}

public class Driver
{
    public Guid Id { get; set; }
    public string FullName { get; set; } = "";
    public string? PhoneNumber { get; set; }
    public bool IsActive { get; set; } = true;
    /// <summary>Off duty: the driver counts as offline whatever else holds.</summary>
    public bool OffDuty { get; set; }
    public string? VehicleType { get; set; }
    public string? VehiclePlateNumber { get; set; }
}

public class Customer
{
    public Guid Id { get; set; }
    public string FullName { get; set; } = "";
    public string? PhoneNumber { get; set; }
    public List<Address> Addresses { get; set; } = [];
}

public class Address
{
    public Guid Id { get; set; }
    public string AddressLine1 { get; set; } = "";
    public string? AddressLine2 { get; set; }
    public string? City { get; set; }
    public string? StateProvince { get; set; }
    public string? Country { get; set; }
    public Guid? AreaId { get; set; }
    public bool IsDefaultDelivery { get; set; }
}

public record AreaGroup(string Governorate, List<Area> Areas);

public record Area(Guid Id, string Name);

public class ExpenseCategory
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public bool IsActive { get; set; } = true;
}

public enum ExpenseKind { CashPayment, Credit }

public class Expense
{
    public Guid Id { get; set; }
    public Guid BranchId { get; set; }
    public DateOnly BusinessDate { get; set; }
    public Guid CategoryId { get; set; }
    public ExpenseKind PaymentType { get; set; }
    public decimal Amount { get; set; }
    public string Description { get; set; } = "";
    public string? VendorName { get; set; }
    public string? ReceiptNumber { get; set; }
    public string? Notes { get; set; }
    public Guid? DrawerId { get; set; }
    public string ReferenceNumber { get; set; } = "";
    public DateTime CreatedOn { get; set; }
    public Guid CreatedBy { get; set; }
}

public enum AdvanceState { Open, Settled }

public class Advance
{
    public Guid Id { get; set; }
    public Guid BranchId { get; set; }
    public Guid DrawerId { get; set; }
    public Guid? BusinessDayId { get; set; }
    public Guid GivenToEmployeeId { get; set; }
    public string GivenToEmployeeName { get; set; } = "";
    public decimal AmountGiven { get; set; }
    public AdvanceState State { get; set; }
    public decimal? AmountSpent { get; set; }
    public decimal? AmountReturned { get; set; }
    public DateTime? SettledAt { get; set; }
    public Guid? ExpenseId { get; set; }
    public string Purpose { get; set; } = "";
    public string ReferenceNumber { get; set; } = "";
    public string? Notes { get; set; }
    public DateTime CreatedOn { get; set; }
    public Guid CreatedBy { get; set; }
}

public class Supplier
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public string? Code { get; set; }
    public string? ContactPerson { get; set; }
    public string? Phone { get; set; }
    public string? Email { get; set; }
    public bool IsActive { get; set; } = true;
}

public class MenuCategory
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; } = true;
    public DateTime LastModifiedOn { get; set; }
}

public class MenuItem
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public string Description { get; set; } = "";
    public decimal Price { get; set; }
    public Guid CategoryId { get; set; }
    public decimal TaxRate { get; set; }
    public bool IsAvailable { get; set; } = true;
    public string? ImageUrl { get; set; }
    public string? PreparationTime { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsVegetarian { get; set; }
    public bool IsVegan { get; set; }
    public bool IsGlutenFree { get; set; }
    /// <summary>The services the item is sold for; empty means every service.</summary>
    public List<OrderType> OrderTypes { get; set; } = [];
    public List<Guid> ModifierGroupIds { get; set; } = [];
    public DateTime CreatedOn { get; set; }
    public DateTime LastModifiedOn { get; set; }
}

public class ModifierGroup
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public bool IsRequired { get; set; }
    public int MinSelection { get; set; }
    public int MaxSelection { get; set; }
    /// <summary>The services the group is offered for; empty means every service.</summary>
    public List<OrderType> OrderTypes { get; set; } = [];
    public List<Modifier> Modifiers { get; set; } = [];
    public DateTime LastModifiedOn { get; set; }
}

public class Modifier
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public decimal PriceAdjustment { get; set; }
    public bool IsDefault { get; set; }
    public int DisplayOrder { get; set; }
}

public class PaymentMethod
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public string Code { get; set; } = "";
    public string? Description { get; set; }
    public bool IsActive { get; set; } = true;
    public bool IsDefault { get; set; }
    public int DisplayOrder { get; set; }
    public bool AllowPartialPayment { get; set; } = true;
    /// <summary>Counted as card sales in the day's totals (cash is the CASH method).</summary>
    public bool IsCard { get; set; }
    public DateTime CreatedOn { get; set; }
}

public class Printer
{
    public Guid Id { get; set; }
    public Guid BranchId { get; set; }
    public string Name { get; set; } = "";
    public string? Description { get; set; }
    public PrinterType PrinterType { get; set; }
    public bool IsActive { get; set; } = true;
    public bool IsDefault { get; set; }
    public int DisplayOrder { get; set; }
    public string ConnectionType { get; set; } = "Network";
    public string? IpAddress { get; set; }
    public int? Port { get; set; }
    public int PaperWidth { get; set; } = 80;
    public int DefaultCopies { get; set; } = 1;
    public bool AutoCut { get; set; } = true;
    public bool OpenCashDrawer { get; set; }
    public DateTime CreatedOn { get; set; }
}

public class Device
{
    public Guid Id { get; set; }
    public Guid DeviceKey { get; set; }
    public int Number { get; set; }
    public Guid BranchId { get; set; }
    public string? Platform { get; set; }
    public string? AppVersion { get; set; }
    public DateTime LastSeenAt { get; set; }
    public int LastOrderNumber { get; set; }
    public int PendingCount { get; set; }
    public int RejectedCount { get; set; }
    public DateTime? OfflineSince { get; set; }
    public DateTime? LastHeartbeatAt { get; set; }
    public string Code => $"T{Number}";
}

public class Table
{
    public Guid Id { get; set; }
    public Guid BranchId { get; set; }
    public string Name { get; set; } = "";
    public string? SectionName { get; set; }
    public int Capacity { get; set; }
    public int DisplayOrder { get; set; }
}
