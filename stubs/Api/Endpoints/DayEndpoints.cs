// Stands in for the backend API of the POS app: opening and closing the business day, opening a
// branch's cash drawer, and the X (shift) and Z (day) reports computed from the stored orders,
// payments and cash transactions.
using WelbeRa.Shared.Constants;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Models.POS.CashDrawers;
using WelbeRa.Shared.Models.POS.Reports;
using static WelbeRa.Shared.Models.Common.ApiErrorCodes;

namespace WelbeRa.Stubs.Api.Endpoints;

public static class DayEndpoints
{
    public static void Map(WebApplication app, Store s)
    {
        const string Base = "api/pos/business-days";
        // The float to count comes from the branch's drawer-float settings.
        app.MapGet(Base + "/branch/{branchId:guid}/open-info", (Guid branchId) => s.Env(() =>
        {
            var b = s.BranchById(branchId) ?? throw Refusal.NotFound("The branch");
            return new BusinessDayOpenInfoDto
            {
                DrawerFloatTotal = b.FloatDenominations.Sum(d => d.Total), FloatDenominations = b.FloatDenominations,
                RequireFloatVerification = b.RequireFloatVerification
            };
        }));

        app.MapPost(Base + "/branch/{branchId:guid}/open", (HttpContext ctx, Guid branchId, OpenBusinessDayRequest req) => s.Env(() =>
        {
            var b = s.BranchById(branchId) ?? throw Refusal.NotFound("The branch");
            if (s.OpenDay(branchId) is { } open)
                throw new Refusal(Conflict, $"Business day {CashEndpoints.DayNumber(s, open)} is already open.");
            if (b.RequireFloatVerification && !req.FloatVerified)
                throw new Refusal(Pos.FloatVerificationRequired, "Count and verify the drawer float before opening the day.");
            if (req.HasFloatDiscrepancy && string.IsNullOrWhiteSpace(req.FloatDiscrepancyNotes))
                throw new Refusal(Pos.FloatDiscrepancyNotesRequired, "Say why the counted float differs from the expected one.");
            var day = new BusinessDay
            {
                Id = Guid.NewGuid(), BranchId = branchId, BusinessDate = req.BusinessDate ?? s.Today, State = DayState.Open,
                OpenedAt = s.Now, OpenedBy = ctx.Me().UserId, OpeningNotes = req.OpeningNotes, OpeningCashBalance = req.OpeningCashBalance,
                ActualFloatAmount = req.HasFloatDiscrepancy ? req.ActualFloatAmount : null, FloatDiscrepancyNotes = req.FloatDiscrepancyNotes
            };
            s.BusinessDays.Add(day);
            return CashEndpoints.DayDto(s, day);
        }));

        // The counted cash closes the day's drawers: each is counted at what it should hold, the
        // first one carrying the difference, so the day's variance is counted − expected.
        app.MapPost(Base + "/{id:guid}/close", (HttpContext ctx, Guid id, CloseBusinessDayRequest req) => s.Env(() =>
        {
            var day = s.BusinessDays.FirstOrDefault(d => d.Id == id) ?? throw Refusal.NotFound("The business day");
            if (day.State != DayState.Open) throw new Refusal(Pos.BusinessDayAlreadyClosed, $"Business day {CashEndpoints.DayNumber(s, day)} is already closed.");
            var manager = s.UserById(req.ManagerUserId ?? ctx.Me().UserId);
            if (manager is null || !s.IsManager(manager) || !manager.BranchIds.Contains(day.BranchId)
                || !manager.PermissionSet.Contains(PermissionConstants.POS.BusinessDays.Close))
                throw new Refusal(Pos.ManagerNotAuthorised, "Only a manager of this branch may close its business day.");
            var drawers = s.Drawers.Where(d => d.BusinessDayId == day.Id && d.Status == CashDrawerStatus.Open).ToList();
            var difference = req.ActualCash - drawers.Sum(s.Expected);
            foreach (var d in drawers)
            {
                d.ActualAmount = s.Expected(d) + (d == drawers[0] ? difference : 0);
                (d.Status, d.ClosedAt, d.ClosedBy, d.LastModifiedOn, d.ClosingNotes) = (CashDrawerStatus.Closed, s.Now, manager.Id, s.Now, req.ClosingNotes);
                s.CashTransactions.Add(new CashTx
                {
                    Id = Guid.NewGuid(), DrawerId = d.Id, Type = CashTransactionType.DayClosed, Amount = d.ActualAmount.Value,
                    CreatedOn = s.Now, CreatedBy = ctx.Me().UserId, ApprovedBy = manager.Id, Notes = $"Counted {d.ActualAmount:0.000}"
                });
            }
            (day.State, day.ClosedAt, day.ClosedBy, day.ClosingNotes) = (DayState.Closed, s.Now, manager.Id, req.ClosingNotes);
            var b = s.BranchById(day.BranchId)!;
            var floatTotal = b.FloatDenominations.Sum(d => d.Total);
            return new BusinessDayCloseResultDto
            {
                BusinessDay = CashEndpoints.DayDto(s, day), DrawerFloatTotal = floatTotal, FloatDenominations = b.FloatDenominations,
                AmountToDeposit = Math.Max(0, req.ActualCash - floatTotal)
            };
        }));

        // A new drawer session of the branch, on its open day, started with its float.
        app.MapPost("api/pos/cash-drawers/open-for-branch", (HttpContext ctx, OpenCashDrawerRequest req) => s.Env(() =>
        {
            var day = s.OpenDay(req.BranchId) ?? throw new Refusal(Pos.BusinessDayNotOpen, "Open the business day before opening a drawer.");
            if (s.Drawers.FirstOrDefault(d => d.BranchId == req.BranchId && d.Status == CashDrawerStatus.Open && d.AssignedEmployeeId == req.AssignedEmployeeId) is { } mine)
                throw new Refusal(Pos.CashDrawerAlreadyOpen, $"{mine.Name} is already open for {s.NameOf(mine.AssignedEmployeeId)}.");
            if (req.StartingAmount < 0) throw Refusal.Invalid("startingAmount", "The starting amount cannot be negative.");
            var number = s.Drawers.Count(d => d.BranchId == req.BranchId && d.Status == CashDrawerStatus.Open) + 1;
            var drawer = new Drawer
            {
                Id = Guid.NewGuid(), BranchId = req.BranchId, BusinessDayId = day.Id, Name = $"Drawer {number}", RegisterId = $"REG-{number}",
                Status = CashDrawerStatus.Open, AssignedEmployeeId = req.AssignedEmployeeId, OpenedAt = s.Now, OpenedBy = ctx.Me().UserId,
                StartingAmount = req.StartingAmount, Notes = req.Notes, CreatedOn = s.Now
            };
            s.Drawers.Add(drawer);
            s.CashTransactions.Add(new CashTx
            {
                Id = Guid.NewGuid(), DrawerId = drawer.Id, Type = CashTransactionType.DayOpened, Amount = req.StartingAmount,
                CreatedOn = s.Now, CreatedBy = ctx.Me().UserId, Notes = "Opening float"
            });
            return CashEndpoints.DrawerDto(s, drawer);
        }));

        app.MapGet("api/pos/reports/x-report/{shiftId:guid}", (Guid shiftId) => s.Env(() =>
        {
            var shift = s.Shifts.FirstOrDefault(x => x.Id == shiftId) ?? throw Refusal.NotFound("The shift");
            var sales = new Sales(s, s.OrdersOf(shift));
            var drawer = s.Drawers.FirstOrDefault(d => d.Id == shift.DrawerId);
            return new XReportDto
            {
                BranchName = s.BranchById(shift.BranchId)?.Name ?? "", ShiftNumber = $"SH-{shift.Number:0000}",
                EmployeeName = s.NameOf(shift.EmployeeId) ?? "", ShiftStartedAt = shift.StartedAt, ShiftEndedAt = shift.EndedAt,
                TotalOrders = sales.Live.Count, GrossSales = sales.Gross, Discounts = sales.Discounts, NetSales = sales.Gross - sales.Discounts,
                TaxCollected = sales.Tax, Tips = sales.Tips, AverageOrderValue = sales.Average, OrderTypes = sales.Types,
                PaymentBreakdown = sales.Payments,
                Adjustments = new() { VoidCount = sales.Voided.Count, VoidAmount = sales.Voided.Sum(o => o.Total) },
                CashDrawer = drawer is null ? null : new Cash(s, [drawer]) is var c ? new XReportCashDrawerDto
                {
                    DrawerNumber = DrawerNumber(drawer), OpeningAmount = c.Opening, CashSales = c.Sales, CashRefunds = c.Refunds,
                    PaidIn = c.PaidIn, PaidOut = c.PaidOut, CurrentExpectedAmount = c.Expected
                } : null
            };
        }));

        // The branch's day of that date (the latest, if the date was opened again).
        app.MapGet("api/pos/reports/z-report", (HttpContext ctx) => s.Env(() =>
        {
            var branchId = ctx.QGuid("branchId") ?? throw Refusal.Invalid("branchId", "The branch is required.");
            var date = DateOnly.FromDateTime(ctx.QDate("businessDate") ?? s.Today.ToDateTime(TimeOnly.MinValue));
            var days = s.BusinessDays.Where(d => d.BranchId == branchId).OrderBy(d => d.OpenedAt).ToList();
            var day = days.LastOrDefault(d => d.BusinessDate == date) ?? throw Refusal.NotFound($"The business day of {date:yyyy-MM-dd}");
            var sales = new Sales(s, s.OrdersOf(day));
            var drawers = s.Drawers.Where(d => d.BusinessDayId == day.Id).ToList();
            var cash = new Cash(s, drawers);
            var counted = drawers.Where(d => d.ActualAmount is not null).ToList();
            var shifts = s.Shifts.Where(x => x.BusinessDayId == day.Id).OrderBy(x => x.StartedAt).ToList();
            return new ZReportDto
            {
                BranchName = s.BranchById(branchId)?.Name ?? "", BusinessDate = day.BusinessDate, ReportNumber = days.IndexOf(day) + 1,
                BusinessDayOpenedAt = day.OpenedAt, BusinessDayClosedAt = day.ClosedAt, TotalOrders = sales.Live.Count,
                GrossSales = sales.Gross, TotalDiscounts = sales.Discounts, NetSales = sales.Gross - sales.Discounts, TaxCollected = sales.Tax,
                TotalTips = sales.Tips, AverageOrderValue = sales.Average, OrderTypes = sales.Types, PaymentMethods = sales.Payments,
                TotalPaymentsReceived = sales.Payments.Sum(p => p.TotalAmount),
                CashReconciliation = new CashDrawerReconciliationReportDto
                {
                    BranchId = branchId, BranchName = s.BranchById(branchId)?.Name ?? "", TotalOpeningCash = cash.Opening,
                    TotalCashSales = cash.Sales, TotalCashRefunds = cash.Refunds, TotalPaidIn = cash.PaidIn, TotalPaidOut = cash.PaidOut,
                    ExpectedClosingCash = cash.Expected, ActualClosingCash = counted.Sum(d => d.ActualAmount!.Value),
                    TotalVariance = counted.Sum(s.Variance),
                    Drawers = drawers.Select(d => new CashDrawerDetailDto
                    {
                        DrawerId = d.Id, DrawerNumber = DrawerNumber(d), DrawerName = d.Name, EmployeeId = d.AssignedEmployeeId,
                        EmployeeName = s.NameOf(d.AssignedEmployeeId) ?? "", OpenedAt = d.OpenedAt ?? d.CreatedOn, ClosedAt = d.ClosedAt,
                        OpeningAmount = d.StartingAmount, ExpectedAmount = s.Expected(d), ActualAmount = d.ActualAmount ?? 0,
                        Variance = s.Variance(d), Status = d.Status.ToString()
                    }).ToList()
                },
                TotalShifts = shifts.Count,
                Shifts = shifts.Select(x => new Sales(s, s.OrdersOf(x)) is var v
                    ? new ZReportShiftDto { EmployeeName = s.NameOf(x.EmployeeId) ?? "", OrderCount = v.Live.Count, TotalSales = v.Live.Sum(o => o.Total) }
                    : null!).ToList(),
                Adjustments = new() { TotalVoidCount = sales.Voided.Count, TotalVoidAmount = sales.Voided.Sum(o => o.Total) },
                Warnings = drawers.Where(d => d.Status == CashDrawerStatus.Open).Select(d => $"{d.Name} is still open").ToList(),
                GrandTotal = sales.Live.Sum(o => o.Total)
            };
        }));
    }

    private static int DrawerNumber(Drawer d) => int.TryParse(d.Name.Split(' ').Last(), out var n) ? n : 0;

    /// <summary>Sales figures of a set of orders; voided and cancelled orders count only as voids.</summary>
    private sealed class Sales
    {
        public List<Order> Live { get; }
        public List<Order> Voided { get; }
        public decimal Gross => Live.Sum(o => o.Subtotal);
        public decimal Discounts => Live.Sum(o => o.Discount);
        public decimal Tax => Live.Sum(o => o.Tax);
        public decimal Tips => Live.Sum(o => o.TipAmount);
        public decimal Average => Live.Count > 0 ? Math.Round((Gross - Discounts) / Live.Count, 3) : 0;
        public OrderTypeBreakdownDto Types { get; }
        public List<PaymentMethodSummaryDto> Payments { get; }

        public Sales(Store s, IEnumerable<Order> orders)
        {
            var all = orders.ToList();
            (Live, Voided) = (all.Where(o => o.IsLive).ToList(), all.Where(o => !o.IsLive).ToList());
            (int, decimal) Of(OrderType t) => (Live.Count(o => o.Type == t), Live.Where(o => o.Type == t).Sum(o => o.Total));
            var (dineIn, takeOut, delivery) = (Of(OrderType.DineIn), Of(OrderType.TakeAway), Of(OrderType.Delivery));
            Types = new()
            {
                DineInOrders = dineIn.Item1, DineInSales = dineIn.Item2, TakeOutOrders = takeOut.Item1, TakeOutSales = takeOut.Item2,
                DeliveryOrders = delivery.Item1, DeliverySales = delivery.Item2
            };
            Payments = Live.SelectMany(o => o.Payments).GroupBy(p => p.MethodId).Select(g => new PaymentMethodSummaryDto
            {
                PaymentMethodName = s.PaymentMethods.FirstOrDefault(m => m.Id == g.Key)?.Name ?? "Other",
                TransactionCount = g.Count(), TotalAmount = g.Sum(p => p.Amount)
            }).OrderByDescending(p => p.TotalAmount).ToList();
        }
    }

    /// <summary>
    /// The drawers' cash: sales and refunds, every other movement as paid in or out by its sign,
    /// so that opening + sales − refunds + in − out is what the drawers should hold.
    /// </summary>
    private sealed class Cash(Store s, List<Drawer> drawers)
    {
        private readonly List<CashTx> _moves = drawers.SelectMany(s.TxOf)
            .Where(t => t.Type is not (CashTransactionType.DayOpened or CashTransactionType.DayClosed)).ToList();
        private IEnumerable<CashTx> Other => _moves.Where(t => t.Type is not (CashTransactionType.Sale or CashTransactionType.DeliverySale
            or CashTransactionType.Refund or CashTransactionType.DeliveryRefund));

        public decimal Opening => drawers.Sum(d => d.StartingAmount);
        public decimal Sales => _moves.Where(t => t.Type is CashTransactionType.Sale or CashTransactionType.DeliverySale).Sum(t => t.Amount);
        public decimal Refunds => -_moves.Where(t => t.Type is CashTransactionType.Refund or CashTransactionType.DeliveryRefund).Sum(t => t.Amount);
        public decimal PaidIn => Other.Where(t => t.Amount > 0).Sum(t => t.Amount);
        public decimal PaidOut => -Other.Where(t => t.Amount < 0).Sum(t => t.Amount);
        public decimal Expected => drawers.Sum(s.Expected);
    }
}
