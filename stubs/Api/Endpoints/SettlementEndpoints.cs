// Stands in for the backend API of the POS app: drivers' cash settlement, the cash paid on the
// orders each driver delivered against what the driver has handed in.
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Delivery;
using static WelbeRa.Shared.Models.Common.ApiErrorCodes;

namespace WelbeRa.Stubs.Api.Endpoints;

public static partial class OrderEndpoints
{
    private static void MapSettlement(WebApplication app, Store s)
    {
        const string Base = "api/pos/delivery/settlement";
        app.MapGet(Base + "/summary", (HttpContext ctx) => s.Bare(() =>
        {
            var date = ExpenseEndpoints.Day(ctx, "date");
            return s.Drivers.Select(d => Settlement(s, d, date)).Where(x => x.TotalDeliveries > 0).OrderBy(x => x.DriverName).ToList();
        }));

        app.MapGet(Base + "/records", (HttpContext ctx) => s.Bare(() =>
        {
            var (date, driverId) = (ExpenseEndpoints.Day(ctx, "date"), ctx.QGuid("driverId"));
            return s.Settlements.Where(r => DateOnly.FromDateTime(r.SettlementDate) == date && (driverId is null || r.DriverId == driverId))
                .OrderByDescending(r => r.CreatedOn).ToList();
        }));

        // A driver hands in at most the cash still held for that date.
        app.MapPost(Base + "/collect", (HttpContext ctx, RecordDriverCashCollectionRequest req) => s.Bare(() =>
        {
            var driver = s.Drivers.FirstOrDefault(d => d.Id == req.DriverId) ?? throw Refusal.NotFound("The driver");
            var date = DateOnly.FromDateTime(req.SettlementDate);
            var pending = Settlement(s, driver, date).PendingAmount;
            if (req.Amount <= 0) throw new Refusal(ValidationError, "The amount collected must be more than zero.");
            if (req.Amount > pending)
                throw new Refusal(ValidationError, $"{driver.FullName} holds only {pending:0.000} in cash to settle.");
            var record = new DriverCashSettlementDto
            {
                Id = Guid.NewGuid(), DriverId = driver.Id, DriverName = driver.FullName, SettlementDate = date.ToDateTime(TimeOnly.MinValue),
                AmountCollected = req.Amount, Notes = req.Notes, CollectedBy = ctx.Me().UserId, CollectedByName = s.NameOf(ctx.Me().UserId),
                CreatedOn = s.Now
            };
            s.Settlements.Add(record);
            return record;
        }));
    }

    /// <summary>
    /// The driver's delivered orders of the business date, the cash paid on them and what the
    /// driver has handed in for that date.
    /// </summary>
    private static DriverSettlementSummaryDto Settlement(Store s, Driver d, DateOnly date)
    {
        var orders = s.Assignments.Where(a => a.DriverId == d.Id && a.State == DeliveryStatus.Delivered)
            .Select(a => FindOrder(s, a.OrderId)).Where(o => s.BusinessDays.Any(b => b.Id == o.BusinessDayId && b.BusinessDate == date)).ToList();
        var cash = orders.Select(o => o.Payments.Where(p => s.PaymentMethods.Any(m => m.Id == p.MethodId && m.Code == "CASH")).Sum(p => p.Amount)).ToList();
        return new DriverSettlementSummaryDto
        {
            DriverId = d.Id, DriverName = d.FullName, PhoneNumber = d.PhoneNumber ?? "", DriverStatus = DriverDto(s, d).Status.ToString(),
            TotalDeliveries = orders.Count, CashOrdersCount = cash.Count(c => c > 0), TotalCashAmount = cash.Sum(),
            CollectedAmount = s.Settlements.Where(r => r.DriverId == d.Id && DateOnly.FromDateTime(r.SettlementDate) == date).Sum(r => r.AmountCollected)
        };
    }
}
