// Stands in for the backend API of the POS app: the branch's active payment methods, and paying
// and voiding an order from the till.
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.PaymentMethods;
using static WelbeRa.Shared.Models.Common.ApiErrorCodes;

namespace WelbeRa.Stubs.Api.Endpoints;

public static class PaymentEndpoints
{
    public static void Map(WebApplication app, Store s, Kitchen kitchen)
    {
        app.MapGet("api/pos/payment-methods/active", () => s.Bare(() =>
            s.PaymentMethods.Where(m => m.IsActive).OrderBy(m => m.DisplayOrder).Select(Reply.Shape<PaymentMethodDto>).ToList()));

        // Cash goes into the branch's open drawer, the caller's own first; paid in full, the sale
        // is done, except a delivery, which is done when delivered (as a synced payment).
        app.MapPost("api/pos/orders/{id:guid}/payments", (HttpContext ctx, Guid id, AddOrderPaymentRequest req) => s.Bare(() =>
        {
            var o = OrderEndpoints.OpenOrder(s, id);
            if (o.Paid >= o.Total) throw new Refusal(Pos.OrderAlreadyPaid, $"Order {o.Number} is already paid.");
            if (req.Amount <= 0) throw Refusal.Invalid("amount", "The payment amount must be greater than zero.");
            var method = s.PaymentMethods.FirstOrDefault(m => m.Id == req.PaymentMethodId && m.IsActive)
                ?? throw Refusal.Invalid("paymentMethodId", "The payment method is not known or not active.");
            var me = ctx.Me().UserId;
            Guid? drawer = null;
            if (method.Code == "CASH")
                drawer = (s.Drawers.Where(d => d.BranchId == o.BranchId && d.Status == CashDrawerStatus.Open)
                    .OrderBy(d => d.AssignedEmployeeId != me).FirstOrDefault()
                    ?? throw new Refusal(CashDrawerNotOpen, "No cash drawer is open at this branch.")).Id;
            var pay = new Payment
            {
                Id = Guid.NewGuid(), MethodId = method.Id, Amount = req.Amount, ReferenceNumber = req.ReferenceNumber, Notes = req.Notes,
                DrawerId = drawer, CreatedOn = s.Now, CreatedBy = me
            };
            o.Payments.Add(pay);
            o.LastModifiedOn = s.Now;
            if (drawer is not null) s.AddCashSale(o, pay);
            if (o.Paid >= o.Total && o.Type != OrderType.Delivery) OrderEndpoints.SetStatus(s, kitchen, o, OrderStatus.Completed);
            return OrderEndpoints.OrderDto(s, o);
        }));

        app.MapPost("api/pos/orders/{id:guid}/void", (HttpContext ctx, Guid id, VoidOrderRequest req) => s.Bare(() =>
        {
            var o = OrderEndpoints.OpenOrder(s, id);
            if (string.IsNullOrWhiteSpace(req.Reason)) throw Refusal.Invalid("reason", "A reason is required to void an order.");
            (o.CancelledAt, o.CancelledBy, o.CancellationReason) = (s.Now, ctx.Me().UserId, req.Reason.Trim());
            OrderEndpoints.SetStatus(s, kitchen, o, OrderStatus.Voided);
            return true;
        }));
    }
}
