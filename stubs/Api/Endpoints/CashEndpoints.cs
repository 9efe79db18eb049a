// Stands in for the backend API of the POS app: business days, cash drawers, shifts, staff PINs
// and the staff performance report.
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Models.POS.CashDrawers;
using WelbeRa.Shared.Models.POS.Reports;
using WelbeRa.Shared.Models.POS.Shifts;
using WelbeRa.Shared.Models.POS.UserPin;
using WelbeRa.Shared.Constants;
using static WelbeRa.Shared.Models.Common.ApiErrorCodes;

namespace WelbeRa.Stubs.Api.Endpoints;

public static class CashEndpoints
{
    public static void Map(WebApplication app, Store s)
    {
        MapBusinessDays(app, s);
        MapDrawers(app, s);
        MapShifts(app, s);
        MapPins(app, s);

        // Per employee: the orders they took and the shifts they started in [startDate, endDate).
        app.MapGet("api/pos/reports/staff-performance", (HttpContext ctx) => s.Env(() =>
        {
            var branchId = ctx.QGuid("branchId") ?? throw Refusal.Invalid("branchId", "The branch is required.");
            var from = ctx.QDate("startDate") ?? s.Today.ToDateTime(TimeOnly.MinValue);
            var to = ctx.QDate("endDate") ?? from.AddDays(1);
            if (to <= from) throw Refusal.Invalid("endDate", "The end date must come after the start date.");
            bool In(DateTime t) => t >= from && t < to;
            var orders = s.Orders.Where(o => o.BranchId == branchId && In(o.CreatedOn)).ToList();
            var shifts = s.Shifts.Where(x => x.BranchId == branchId && In(x.StartedAt)).ToList();
            var staff = orders.Select(o => o.CreatedBy).Concat(shifts.Select(x => x.EmployeeId)).Distinct();
            return new StaffPerformanceReportDto
            {
                StartDate = from, EndDate = to, BranchId = branchId,
                Staff = staff.Select(id =>
                {
                    var mine = orders.Where(o => o.CreatedBy == id).ToList();
                    var live = mine.Where(o => o.IsLive).ToList();
                    var sales = live.Sum(o => o.Total);
                    var hours = Math.Round(shifts.Where(x => x.EmployeeId == id).Sum(s.WorkedHours), 2);
                    return new StaffPerformanceItemDto
                    {
                        EmployeeId = id, EmployeeName = s.NameOf(id) ?? "Unknown", OrdersServed = live.Count,
                        TotalSales = sales, AverageOrderValue = live.Count > 0 ? Math.Round(sales / live.Count, 3) : 0,
                        TotalTips = live.Sum(o => o.TipAmount), TotalHoursWorked = hours,
                        SalesPerHour = hours > 0 ? Math.Round(sales / (decimal)hours, 3) : 0,
                        VoidCount = mine.Count - live.Count, VoidAmount = mine.Where(o => !o.IsLive).Sum(o => o.Total)
                    };
                }).OrderByDescending(x => x.TotalSales).ToList()
            };
        }));
    }

    // ---------------------------------------------------------------- business days

    private static void MapBusinessDays(WebApplication app, Store s)
    {
        const string Base = "api/pos/business-days";
        // No open day is a success with no data.
        app.MapGet(Base + "/branch/{branchId:guid}/current", (Guid branchId) => s.Env<BusinessDayDto?>(() =>
            s.OpenDay(branchId) is { } d ? DayDto(s, d) : null));

        app.MapGet(Base + "/pending-review", (HttpContext ctx) => s.Env(() =>
            Days(s, d => d.State == DayState.PendingReview)));

        app.MapGet(Base + "/branch/{branchId:guid}/auto-closed-pending-review", (Guid branchId) => s.Env(() =>
            Days(s, d => d.BranchId == branchId && d.State == DayState.PendingReview && d.IsAutoClosed)));

        // Days still open although their date has passed.
        app.MapGet(Base + "/branch/{branchId:guid}/stale", (Guid branchId) => s.Env(() =>
            Days(s, d => d.BranchId == branchId && d.State == DayState.Open && d.BusinessDate < s.Today)));

        app.MapPost(Base + "/{id:guid}/approve", (HttpContext ctx, Guid id, ApproveBusinessDayRequest req) => s.Env(() =>
        {
            var day = s.BusinessDays.FirstOrDefault(d => d.Id == id) ?? throw Refusal.NotFound("The business day");
            if (day.State != DayState.PendingReview)
                throw new Refusal(Pos.BusinessDayNotPendingReview, $"Business day {DayNumber(s, day)} is not waiting for review.");
            var manager = s.UserById(req.ManagerUserId ?? ctx.Me().UserId);
            if (manager is null || !manager.PermissionSet.Contains(PermissionConstants.POS.BusinessDays.Approve))
                throw new Refusal(Pos.ManagerNotAuthorised, "Only a manager who may approve business days can approve this one.");
            (day.State, day.ApprovedBy, day.ManagerNotes) = (DayState.Approved, manager.Id, req.ManagerNotes);
            return DayDto(s, day);
        }));
    }

    private static List<BusinessDayListDto> Days(Store s, Func<BusinessDay, bool> which) =>
        s.BusinessDays.Where(which).OrderByDescending(d => d.BusinessDate).Select(d =>
        {
            var full = DayDto(s, d);
            return new BusinessDayListDto
            {
                Id = d.Id, DayNumber = full.DayNumber, BusinessDate = d.BusinessDate, Status = full.Status,
                OpenedAt = d.OpenedAt, ClosedAt = d.ClosedAt, TotalNetSales = full.TotalNetSales,
                OrderCount = full.OrderCount, CashVariance = full.CashVariance, IsAutoClosed = d.IsAutoClosed
            };
        }).ToList();

    public static string DayNumber(Store s, BusinessDay d) => $"{s.BranchById(d.BranchId)?.Code ?? "BR"}-{d.BusinessDate:yyyyMMdd}";

    /// <summary>The day's sales from its orders, its cash from its drawers.</summary>
    public static BusinessDayDto DayDto(Store s, BusinessDay d)
    {
        var orders = s.OrdersOf(d).ToList();
        var live = orders.Where(o => o.IsLive).ToList();
        var payments = live.SelectMany(o => o.Payments).Select(p => (p.Amount, Method: s.PaymentMethods.FirstOrDefault(m => m.Id == p.MethodId))).ToList();
        var drawers = s.Drawers.Where(x => x.BusinessDayId == d.Id).ToList();
        var counted = drawers.Where(x => x.ActualAmount is not null).ToList();
        var gross = live.Sum(o => o.Subtotal);
        var discounts = live.Sum(o => o.Discount);
        var cash = payments.Where(p => p.Method?.Code == "CASH").Sum(p => p.Amount);
        var card = payments.Where(p => p.Method?.IsCard == true).Sum(p => p.Amount);
        return new BusinessDayDto
        {
            Id = d.Id, DayNumber = DayNumber(s, d), BranchId = d.BranchId, BranchName = s.BranchById(d.BranchId)?.Name,
            BusinessDate = d.BusinessDate, Status = Store.As<BusinessDayStatus>(d.State),
            OpenedAt = d.OpenedAt, OpenedBy = d.OpenedBy, OpenedByName = s.NameOf(d.OpenedBy),
            ClosedAt = d.ClosedAt, ClosedBy = d.ClosedBy, ClosedByName = s.NameOf(d.ClosedBy),
            TotalGrossSales = gross, TotalDiscounts = discounts, TotalNetSales = gross - discounts,
            TotalVoids = orders.Where(o => !o.IsLive).Sum(o => o.Total), TotalTax = live.Sum(o => o.Tax),
            TotalRefunds = -drawers.SelectMany(s.TxOf).Where(t => t.Type is CashTransactionType.Refund or CashTransactionType.DeliveryRefund).Sum(t => t.Amount),
            TotalTips = live.Sum(o => o.TipAmount), TotalDeliveryCharges = live.Sum(o => o.DeliveryCharge),
            OrderCount = live.Count, GuestCount = live.Sum(o => o.GuestCount),
            ExpectedCash = drawers.Sum(s.Expected), ActualCash = counted.Sum(x => x.ActualAmount!.Value), CashVariance = counted.Sum(s.Variance),
            TotalCashSales = cash, TotalCardSales = card, TotalOtherSales = payments.Sum(p => p.Amount) - cash - card,
            OpeningNotes = d.OpeningNotes, ClosingNotes = d.ClosingNotes, ManagerNotes = d.ManagerNotes, IsAutoClosed = d.IsAutoClosed
        };
    }

    // ---------------------------------------------------------------- cash drawers

    private static void MapDrawers(WebApplication app, Store s)
    {
        const string Base = "api/pos/cash-drawers";
        app.MapGet(Base + "/open", (HttpContext ctx) => s.Env(() =>
            s.Drawers.Where(d => d.BranchId == ctx.Me().BranchId && d.Status == CashDrawerStatus.Open)
                .OrderBy(d => d.Name).Select(d => ListDto(s, d)).ToList()));

        app.MapGet(Base, (HttpContext ctx) => s.Env(() =>
        {
            var status = ctx.QEnum<CashDrawerStatus>("status");
            var employee = ctx.QGuid("employeeId");
            var (from, to, term) = (ctx.QDate("startDate"), ctx.QDate("endDate"), ctx.Q("searchTerm"));
            var list = s.Drawers.Where(d => d.BranchId == ctx.Me().BranchId && (status is null || d.Status == status)
                && (employee is null || d.AssignedEmployeeId == employee)
                && (from is null || d.OpenedAt >= from) && (to is null || d.OpenedAt <= to)
                && (term is null || d.Name.Contains(term, StringComparison.OrdinalIgnoreCase)));
            list = (ctx.Q("sortBy")?.ToLowerInvariant(), ctx.QBool("sortDescending") == true) switch
            {
                ("name", false) => list.OrderBy(d => d.Name),
                ("name", true) => list.OrderByDescending(d => d.Name),
                (_, false) => list.OrderBy(d => d.OpenedAt),
                _ => list.OrderByDescending(d => d.OpenedAt),
            };
            return ctx.Page(list.Select(d => ListDto(s, d)), 20);
        }));

        app.MapGet(Base + "/transactions", (HttpContext ctx) => s.Env(() =>
        {
            var drawer = ctx.QGuid("cashDrawerId");
            var type = ctx.QEnum<CashTransactionType>("transactionType");
            var (from, to) = (ctx.QDate("startDate"), ctx.QDate("endDate"));
            var branchDrawers = s.Drawers.Where(d => d.BranchId == ctx.Me().BranchId).Select(d => d.Id).ToHashSet();
            var list = s.CashTransactions.Where(t => (drawer is null ? branchDrawers.Contains(t.DrawerId) : t.DrawerId == drawer)
                && (type is null || t.Type == type) && (from is null || t.CreatedOn >= from) && (to is null || t.CreatedOn <= to));
            list = ctx.QBool("sortDescending") ?? true ? list.OrderByDescending(t => t.CreatedOn) : list.OrderBy(t => t.CreatedOn);
            return ctx.Page(list.Select(t => TxDto(s, t)), 20);
        }));

        app.MapGet(Base + "/{id:guid}", (HttpContext ctx, Guid id) => s.Env(() =>
        {
            var d = s.Drawers.FirstOrDefault(x => x.Id == id) ?? throw Refusal.NotFound("The cash drawer");
            return DrawerDto(s, d, ctx.QBool("includeExpectedAmount") ?? true);
        }));

        // A pickup takes cash out of the drawer and a drop puts cash in; the app's ledger names
        // the first "Cash drop" and the second "Cash added".
        app.MapPost(Base + "/{id:guid}/drop", (HttpContext ctx, Guid id, CashDropRequest req) => s.Env(() =>
            Move(s, ctx, id, req.Amount, takeOut: false, req.ReferenceNumber, req.Notes, req.ManagerUserId, req.ManagerPin)));
        app.MapPost(Base + "/{id:guid}/pickup", (HttpContext ctx, Guid id, CashPickupRequest req) => s.Env(() =>
            Move(s, ctx, id, req.Amount, takeOut: true, req.ReferenceNumber, req.Notes, req.ManagerUserId, req.ManagerPin)));
    }

    private static CashTransactionDto Move(Store s, HttpContext ctx, Guid drawerId, decimal amount, bool takeOut,
        string? reference, string? notes, Guid? managerId, string? managerPin)
    {
        var d = s.Drawers.FirstOrDefault(x => x.Id == drawerId) ?? throw Refusal.NotFound("The cash drawer");
        if (d.Status != CashDrawerStatus.Open) throw new Refusal(CashDrawerNotOpen, $"{d.Name} is not open.");
        if (amount <= 0) throw Refusal.Invalid("amount", "The amount must be greater than zero.");
        if (takeOut && amount > s.Expected(d))
            throw Refusal.Invalid("amount", $"The drawer holds only {s.Expected(d):0.000}; {amount:0.000} cannot be taken out.");
        var tx = new CashTx
        {
            Id = Guid.NewGuid(), DrawerId = d.Id, Type = takeOut ? CashTransactionType.Pickup : CashTransactionType.Drop,
            Amount = takeOut ? -amount : amount, ReferenceNumber = reference, Notes = notes, CreatedOn = s.Now,
            CreatedBy = ctx.Me().UserId, ApprovedBy = managerId is { } m ? Approver(s, m, d.BranchId, managerPin).Id : null
        };
        s.CashTransactions.Add(tx);
        d.LastModifiedOn = s.Now;
        return TxDto(s, tx);
    }

    /// <summary>A manager of the branch whose PIN matches, or a refusal.</summary>
    public static User Approver(Store s, Guid managerId, Guid branchId, string? pin)
    {
        var m = s.UserById(managerId);
        if (m is null || !s.IsManager(m) || !m.BranchIds.Contains(branchId))
            throw new Refusal(Pos.ManagerNotAuthorised, "The approver is not a manager of this branch.");
        if (m.Pin is null) throw new Refusal(Pos.ManagerPinNotSet, $"{m.FullName} has no PIN.");
        if (s.CheckPin(m, pin) is { IsValid: false } check) throw new Refusal(Pos.ManagerNotAuthorised, check.ErrorMessage!);
        return m;
    }

    public static CashDrawerDto DrawerDto(Store s, Drawer d, bool withExpected = true) => new()
    {
        Id = d.Id, Name = d.Name, RegisterId = d.RegisterId, Description = d.Description, Status = d.Status,
        AssignedEmployeeId = d.AssignedEmployeeId, AssignedEmployeeName = s.NameOf(d.AssignedEmployeeId),
        OpenedAt = d.OpenedAt, ClosedAt = d.ClosedAt, OpenedBy = d.OpenedBy, OpenedByName = s.NameOf(d.OpenedBy),
        ClosedBy = d.ClosedBy, ClosedByName = s.NameOf(d.ClosedBy), StartingAmount = d.StartingAmount,
        ExpectedAmount = withExpected ? s.Expected(d) : 0, ActualAmount = d.ActualAmount ?? 0, Variance = s.Variance(d),
        Notes = d.Notes, ClosingNotes = d.ClosingNotes, CreatedOn = d.CreatedOn, LastModifiedOn = d.LastModifiedOn
    };

    private static CashDrawerListDto ListDto(Store s, Drawer d) => new()
    {
        Id = d.Id, Name = d.Name, RegisterId = d.RegisterId, Status = d.Status, AssignedEmployeeName = s.NameOf(d.AssignedEmployeeId),
        OpenedAt = d.OpenedAt, StartingAmount = d.StartingAmount, ExpectedAmount = s.Expected(d), Variance = s.Variance(d)
    };

    private static CashTransactionDto TxDto(Store s, CashTx t) => new()
    {
        Id = t.Id, CashDrawerId = t.DrawerId, CashDrawerName = s.Drawers.FirstOrDefault(d => d.Id == t.DrawerId)?.Name,
        TransactionType = t.Type, Amount = t.Amount, ReferenceNumber = t.ReferenceNumber, OrderId = t.OrderId,
        OrderNumber = s.Orders.FirstOrDefault(o => o.Id == t.OrderId)?.Number, ApprovedBy = t.ApprovedBy,
        ApprovedByName = s.NameOf(t.ApprovedBy), Notes = t.Notes, CreatedOn = t.CreatedOn, CreatedByName = s.NameOf(t.CreatedBy)
    };

    // ---------------------------------------------------------------- shifts

    private static void MapShifts(WebApplication app, Store s)
    {
        const string Base = "api/pos/shifts";
        // The caller's own running shift at the branch, or no data.
        app.MapGet(Base + "/active", (HttpContext ctx) => s.Env<ShiftDto?>(() =>
        {
            var branchId = ctx.QGuid("branchId") ?? ctx.Me().BranchId;
            return s.Shifts.FirstOrDefault(x => x.BranchId == branchId && x.EmployeeId == ctx.Me().UserId && x.Status != ShiftStatus.Closed)
                is { } shift ? ShiftDto(s, shift) : null;
        }));

        // fromDate inclusive, toDate exclusive (the Shifts page adds a day to its end date).
        app.MapGet(Base + "/branch/{branchId:guid}", (HttpContext ctx, Guid branchId) => s.Env(() =>
        {
            var (from, to, activeOnly) = (ctx.QDate("fromDate"), ctx.QDate("toDate"), ctx.QBool("activeOnly") ?? false);
            return s.Shifts.Where(x => x.BranchId == branchId && (from is null || x.StartedAt >= from) && (to is null || x.StartedAt < to)
                    && (!activeOnly || x.Status != ShiftStatus.Closed))
                .OrderByDescending(x => x.StartedAt).Select(x => ShiftDto(s, x)).ToList();
        }));

        app.MapPost(Base + "/open", (HttpContext ctx, CreateShiftDto req) => s.Env(() =>
            Open(s, req.BranchId, req.EmployeeId, null, req.CashDrawerId, req.ScheduledStart, req.ScheduledEnd, req.TerminalId, req.Notes)));
        app.MapPost(Base + "/clock-in-on-behalf", (HttpContext ctx, ClockInOnBehalfRequest req) => s.Env(() =>
            Open(s, req.BranchId, req.EmployeeId, ctx.Me().UserId, null, null, null, null, req.Notes)));

        app.MapPost(Base + "/{id:guid}/close", (Guid id, CloseShiftDto req) => s.Env(() => Close(s, id, req)));
        app.MapPost(Base + "/{id:guid}/clock-out-on-behalf", (Guid id, CloseShiftDto req) => s.Env(() => Close(s, id, req)));

        app.MapPost(Base + "/{id:guid}/break/start", (Guid id) => s.Env(() =>
        {
            var shift = FindShift(s, id);
            if (shift.Status == ShiftStatus.OnBreak) throw new Refusal(Pos.ShiftAlreadyOnBreak, "This shift is already on a break.");
            if (shift.Status != ShiftStatus.Active) throw new Refusal(Pos.ShiftNotActive, "This shift has ended.");
            (shift.Status, shift.BreakStartedAt) = (ShiftStatus.OnBreak, s.Now);
            return ShiftDto(s, shift);
        }));

        app.MapPost(Base + "/{id:guid}/break/end", (Guid id) => s.Env(() =>
        {
            var shift = FindShift(s, id);
            if (shift.Status != ShiftStatus.OnBreak) throw new Refusal(Pos.ShiftNotOnBreak, "This shift is not on a break.");
            EndBreak(s, shift);
            shift.Status = ShiftStatus.Active;
            return ShiftDto(s, shift);
        }));
    }

    private static ShiftDto Open(Store s, Guid branchId, Guid employeeId, Guid? byUserId, Guid? drawerId,
        DateTime? scheduledStart, DateTime? scheduledEnd, string? terminal, string? notes)
    {
        var employee = s.UserById(employeeId) ?? throw Refusal.NotFound("The employee");
        if (!employee.BranchIds.Contains(branchId)) throw new Refusal(NoBranchAssigned, $"{employee.FullName} does not work at this branch.", 400);
        var day = s.OpenDay(branchId) ?? throw new Refusal(Pos.BusinessDayNotOpen, "Open the business day before clocking in.");
        if (s.Shifts.Any(x => x.EmployeeId == employeeId && x.Status != ShiftStatus.Closed))
            throw new Refusal(Pos.ShiftAlreadyActive, $"{employee.FullName} is already clocked in.");
        if (drawerId is { } dId && s.Drawers.All(d => d.Id != dId)) throw Refusal.NotFound("The cash drawer");
        var shift = new Shift
        {
            Id = Guid.NewGuid(), Number = s.Shifts.Select(x => x.Number).DefaultIfEmpty().Max() + 1, BranchId = branchId,
            BusinessDayId = day.Id, EmployeeId = employeeId, ClockedInBy = byUserId, DrawerId = drawerId, Status = ShiftStatus.Active,
            StartedAt = s.Now, ScheduledStart = scheduledStart, ScheduledEnd = scheduledEnd, TerminalId = terminal, Notes = notes
        };
        s.Shifts.Add(shift);
        return ShiftDto(s, shift);
    }

    private static ShiftDto Close(Store s, Guid id, CloseShiftDto req)
    {
        var shift = FindShift(s, id);
        if (shift.Status == ShiftStatus.Closed) throw new Refusal(Pos.ShiftAlreadyClosed, "This shift is already closed.");
        EndBreak(s, shift);
        (shift.Status, shift.EndedAt, shift.CloseNotes) = (ShiftStatus.Closed, s.Now, req.CloseNotes);
        return ShiftDto(s, shift);
    }

    private static void EndBreak(Store s, Shift shift)
    {
        if (shift.BreakStartedAt is { } started) shift.BreakMinutes += (s.Now - started).TotalMinutes;
        shift.BreakStartedAt = null;
    }

    private static Shift FindShift(Store s, Guid id) => s.Shifts.FirstOrDefault(x => x.Id == id) ?? throw Refusal.NotFound("The shift");

    private static ShiftDto ShiftDto(Store s, Shift x)
    {
        var orders = s.OrdersOf(x).ToList();
        var live = orders.Where(o => o.IsLive).ToList();
        return new ShiftDto
        {
            Id = x.Id, ShiftNumber = $"SH-{x.Number:0000}", BranchId = x.BranchId, BusinessDayId = x.BusinessDayId,
            EmployeeId = x.EmployeeId, EmployeeName = s.NameOf(x.EmployeeId), ClockedInByUserId = x.ClockedInBy,
            ClockedInByName = s.NameOf(x.ClockedInBy), CashDrawerId = x.DrawerId,
            CashDrawerName = s.Drawers.FirstOrDefault(d => d.Id == x.DrawerId)?.Name, Status = x.Status,
            StartedAt = x.StartedAt, EndedAt = x.EndedAt, ScheduledStart = x.ScheduledStart, ScheduledEnd = x.ScheduledEnd,
            BreakStartedAt = x.BreakStartedAt, TotalBreakMinutes = (int)Math.Round(s.BreakMinutes(x)),
            TotalSales = live.Sum(o => o.Total), TotalTips = live.Sum(o => o.TipAmount), OrderCount = live.Count,
            VoidCount = orders.Count - live.Count, VoidAmount = orders.Where(o => !o.IsLive).Sum(o => o.Total),
            DiscountCount = live.Count(o => o.Discount > 0), DiscountAmount = live.Sum(o => o.Discount),
            Notes = x.Notes, CloseNotes = x.CloseNotes, TerminalId = x.TerminalId, WorkedHours = Math.Round(s.WorkedHours(x), 2)
        };
    }

    // ---------------------------------------------------------------- staff PINs

    private static void MapPins(WebApplication app, Store s)
    {
        const string Base = "api/pos/user-pins";
        app.MapGet(Base + "/clock-in-staff", (HttpContext ctx) => s.Bare(() =>
            Staff(s, ctx).Select(u => new ClockInStaffDto
            {
                UserId = u.Id, FullName = u.FullName, AvatarUrl = u.AvatarUrl, HasPin = u.Pin is not null, RoleCode = u.Role,
                // Callers are clocked in by someone at the till (the role grants no system access).
                CanSelfClockIn = u.Role != RoleTemplateCatalogue.PosCaller
            }).ToList()));

        app.MapGet(Base + "/managers", (HttpContext ctx) => s.Bare(() =>
            Staff(s, ctx).Where(s.IsManager).Select(u => new BranchManagerDto { UserId = u.Id, FullName = u.FullName }).ToList()));

        app.MapPost(Base + "/verify", (VerifyUserPinRequest req) => s.EnvResult(() =>
        {
            var u = s.UserById(req.UserId) ?? throw Refusal.NotFound("The user");
            if (u.Pin is null) throw new Refusal(Pos.PinNotSet, $"{u.FullName} has no PIN.");
            return Answer(s.CheckPin(u, req.Pin));
        }));

        app.MapPost(Base + "/verify-password", (VerifyPasswordForClockInRequest req) => s.EnvResult(() =>
            Answer(s.CheckPin(s.UserById(req.UserId) ?? throw Refusal.NotFound("The user"), req.Password, password: true))));

        app.MapPost(Base + "/clock-in-login", (ClockInWithCredentialsRequest req) => s.EnvResult(() =>
        {
            var u = WelbeRa.Shared.Authentication.SignInName.Pick(s.Users, req.Email?.Trim() ?? "", x => x.UserName, x => x.Email);
            if (u is null)
                return Answer(new ValidateUserPinResponse { ErrorMessage = "Wrong email or password.", RemainingAttempts = Store.MaxPinAttempts });
            if (!u.BranchIds.Contains(req.BranchId))
                throw new Refusal(NoBranchAssigned, $"{u.FullName} does not work at this branch.");
            return Answer(s.CheckPin(u, req.Password, password: true));
        }));

        app.MapPost(Base + "/verify-manager", (VerifyManagerPinRequest req) => s.EnvResult(() =>
        {
            var u = s.UserById(req.UserId) ?? throw Refusal.NotFound("The manager");
            if (!s.IsManager(u) || !u.BranchIds.Contains(req.BranchId))
                throw new Refusal(Pos.ManagerNotAuthorised, $"{u.FullName} cannot approve at this branch.");
            if (u.Pin is null) throw new Refusal(Pos.ManagerPinNotSet, $"{u.FullName} has no PIN.");
            return Answer(s.CheckPin(u, req.Pin));
        }));
    }

    private static IEnumerable<User> Staff(Store s, HttpContext ctx)
    {
        var branchId = ctx.QGuid("branchId") ?? ctx.Me().BranchId;
        return s.Users.Where(u => u.BranchIds.Contains(branchId)).OrderBy(u => u.FullName);
    }

    /// <summary>A wrong or locked PIN is a refusal that still carries the attempts left.</summary>
    private static Result<ValidateUserPinResponse> Answer(ValidateUserPinResponse r) => r.IsValid
        ? Result<ValidateUserPinResponse>.Success(r)
        : new Result<ValidateUserPinResponse> { IsSuccess = false, Data = r, Errors = [r.ErrorMessage!], ErrorCode = Unauthorized };
}
