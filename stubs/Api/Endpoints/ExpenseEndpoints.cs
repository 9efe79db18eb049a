// Stands in for the backend API of the POS app: petty-cash advances, cash expenses and supplier
// payables recorded at the till, and the suppliers they name.
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Inventory.Suppliers;
using WelbeRa.Shared.Models.POS.Expenses;
using static WelbeRa.Shared.Models.Common.ApiErrorCodes;

namespace WelbeRa.Stubs.Api.Endpoints;

public static class ExpenseEndpoints
{
    public static void Map(WebApplication app, Store s)
    {
        const string Base = "api/pos/expenses";
        app.MapGet(Base + "/categories", (HttpContext ctx) => s.Env(() =>
            s.ExpenseCategories.Where(c => c.IsActive || ctx.QBool("includeInactive") == true).OrderBy(c => c.Name)
                .Select(c => new ExpenseCategoryDto { Id = c.Id, Name = c.Name }).ToList()));

        app.MapGet(Base + "/advances/open", (HttpContext ctx) => s.Env(() =>
        {
            var day = ctx.QGuid("businessDayId");
            return s.Advances.Where(a => a.BranchId == ctx.Me().BranchId && a.State == AdvanceState.Open && (day is null || a.BusinessDayId == day))
                .OrderBy(a => a.CreatedOn).Select(a => AdvanceDto(s, a)).ToList();
        }));

        // Business dates from fromDate to toDate, both included.
        app.MapGet(Base, (HttpContext ctx) => s.Env(() =>
        {
            var (from, to) = (Day(ctx, "fromDate"), Day(ctx, "toDate"));
            var (branch, category, type, vendor) = (ctx.QGuid("branchId") ?? ctx.Me().BranchId, ctx.QGuid("categoryId"), ctx.Q("paymentType"), ctx.Q("vendorName"));
            return s.Expenses.Where(e => e.BranchId == branch && e.BusinessDate >= from && e.BusinessDate <= to
                    && (category is null || e.CategoryId == category)
                    && (type is null || string.Equals(Store.As<ExpensePaymentType>(e.PaymentType).ToString(), type, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(e.PaymentType.ToString(), type, StringComparison.OrdinalIgnoreCase))
                    && (vendor is null || e.VendorName?.Contains(vendor, StringComparison.OrdinalIgnoreCase) == true))
                .OrderByDescending(e => e.CreatedOn).Select(e => ExpenseDto(s, e)).ToList();
        }));

        app.MapGet(Base + "/summary", (HttpContext ctx) => s.Env(() =>
        {
            var (date, branch) = (Day(ctx, "date"), ctx.QGuid("branchId") ?? ctx.Me().BranchId);
            var list = s.Expenses.Where(e => e.BranchId == branch && e.BusinessDate == date).ToList();
            var cash = list.Where(e => e.PaymentType == ExpenseKind.CashPayment).Sum(e => e.Amount);
            var credit = list.Where(e => e.PaymentType == ExpenseKind.Credit).Sum(e => e.Amount);
            return new ExpenseSummaryDto
            {
                TotalCashExpenses = cash, TotalCreditExpenses = credit, TotalExpenses = cash + credit, TotalCount = list.Count,
                OpenAdvancesTotal = s.Advances.Where(a => a.BranchId == branch && a.State == AdvanceState.Open).Sum(a => a.AmountGiven)
            };
        }));

        // The cash leaves the drawer now; what was not spent comes back when the advance is settled.
        app.MapPost(Base + "/advances", (HttpContext ctx, CreateAdvanceRequest req) => s.Env(() =>
        {
            var drawer = OpenDrawer(s, req.CashDrawerId, req.AmountGiven, "amountGiven");
            var staff = s.UserById(req.GivenToEmployeeId);
            if (staff is null && string.IsNullOrWhiteSpace(req.GivenToEmployeeName))
                throw Refusal.Invalid("givenToEmployeeId", "Choose who receives the advance.");
            if (string.IsNullOrWhiteSpace(req.Purpose)) throw Refusal.Invalid("purpose", "The purpose is required.");
            var a = new Advance
            {
                Id = Guid.NewGuid(), BranchId = drawer.BranchId, DrawerId = drawer.Id, BusinessDayId = s.OpenDay(drawer.BranchId)?.Id,
                GivenToEmployeeId = req.GivenToEmployeeId, GivenToEmployeeName = staff?.FullName ?? req.GivenToEmployeeName!,
                AmountGiven = req.AmountGiven, Purpose = req.Purpose, Notes = req.Notes, State = AdvanceState.Open,
                ReferenceNumber = $"ADV-{s.Advances.Count + 1:0000}", CreatedOn = s.Now, CreatedBy = ctx.Me().UserId
            };
            s.Advances.Add(a);
            Cash(s, ctx, drawer, CashTransactionType.AdvancePayment, -a.AmountGiven, a.ReferenceNumber, $"Advance to {a.GivenToEmployeeName}: {a.Purpose}");
            return AdvanceDto(s, a);
        }));

        app.MapPut(Base + "/advances/{id:guid}/settle", (HttpContext ctx, Guid id, SettleAdvanceRequest req) => s.Env(() =>
        {
            var a = s.Advances.FirstOrDefault(x => x.Id == id) ?? throw Refusal.NotFound("The advance");
            if (a.State != AdvanceState.Open) throw new Refusal(Pos.AdvanceNotOpen, $"Advance {a.ReferenceNumber} is already settled.");
            if (req.AmountSpent < 0) throw Refusal.Invalid("amountSpent", "The amount spent cannot be negative.");
            if (req.AmountSpent > a.AmountGiven)
                throw new Refusal(Pos.AdvanceOverspent, $"{req.AmountSpent:0.000} was spent but only {a.AmountGiven:0.000} was given.");
            var returned = a.AmountGiven - req.AmountSpent;
            var drawer = s.Drawers.First(d => d.Id == a.DrawerId);
            if (returned > 0 && drawer.Status != CashDrawerStatus.Open)
                throw new Refusal(CashDrawerNotOpen, $"{drawer.Name} must be open to take back the change.");
            if (req.AmountSpent > 0)
            {
                var e = NewExpense(s, ctx, a.BranchId, req.ExpenseCategoryId, req.AmountSpent, req.Description, req.VendorName, req.ReceiptNumber,
                    $"Settles {a.ReferenceNumber}", ExpenseKind.CashPayment, drawer.Id);
                a.ExpenseId = e.Id;
            }
            if (returned > 0) Cash(s, ctx, drawer, CashTransactionType.AdvanceChange, returned, a.ReferenceNumber, $"Change from {a.GivenToEmployeeName}");
            (a.State, a.AmountSpent, a.AmountReturned, a.SettledAt) = (AdvanceState.Settled, req.AmountSpent, returned, s.Now);
            return AdvanceDto(s, a);
        }));

        app.MapPost(Base + "/direct", (HttpContext ctx, RecordDirectExpenseRequest req) => s.Env(() =>
        {
            var drawer = OpenDrawer(s, req.CashDrawerId, req.Amount, "amount");
            var e = NewExpense(s, ctx, drawer.BranchId, req.ExpenseCategoryId, req.Amount, req.Description, req.VendorName, req.ReceiptNumber,
                req.Notes, ExpenseKind.CashPayment, drawer.Id);
            Cash(s, ctx, drawer, CashTransactionType.Expense, -e.Amount, e.ReferenceNumber, e.Description);
            return ExpenseDto(s, e);
        }));

        // Bought on credit: nothing leaves the drawer.
        app.MapPost(Base + "/payables", (HttpContext ctx, RecordSupplierPayableRequest req) => s.Env(() =>
        {
            if (s.BranchById(req.BranchId) is null) throw Refusal.NotFound("The branch");
            if (req.Amount <= 0) throw Refusal.Invalid("amount", "The amount must be greater than zero.");
            if (string.IsNullOrWhiteSpace(req.VendorName)) throw Refusal.Invalid("vendorName", "The supplier is required.");
            return ExpenseDto(s, NewExpense(s, ctx, req.BranchId, req.ExpenseCategoryId, req.Amount, req.Description, req.VendorName,
                req.ReceiptNumber, req.Notes, ExpenseKind.Credit, null));
        }));

        app.MapGet("api/inventory/suppliers", (HttpContext ctx) => s.Bare(() =>
        {
            var term = ctx.Q("searchTerm");
            var list = s.Suppliers.Where(x => term is null || x.Name.Contains(term, StringComparison.OrdinalIgnoreCase));
            list = ctx.QBool("sortDescending") == true ? list.OrderByDescending(x => x.Name) : list.OrderBy(x => x.Name);
            return ctx.Page(list.Select(x => Reply.Shape<SupplierDto>(x)), 20);
        }));
    }

    internal static DateOnly Day(HttpContext ctx, string key) =>
        ctx.QDate(key) is { } d ? DateOnly.FromDateTime(d) : throw Refusal.Invalid(key, $"The {key} is required.");

    private static Drawer OpenDrawer(Store s, Guid drawerId, decimal amount, string field)
    {
        var d = s.Drawers.FirstOrDefault(x => x.Id == drawerId) ?? throw Refusal.NotFound("The cash drawer");
        if (d.Status != CashDrawerStatus.Open) throw new Refusal(CashDrawerNotOpen, $"{d.Name} is not open.");
        if (amount <= 0) throw Refusal.Invalid(field, "The amount must be greater than zero.");
        if (amount > s.Expected(d)) throw Refusal.Invalid(field, $"The drawer holds only {s.Expected(d):0.000}.");
        return d;
    }

    private static void Cash(Store s, HttpContext ctx, Drawer d, CashTransactionType type, decimal amount, string reference, string? notes)
    {
        s.CashTransactions.Add(new CashTx
        {
            Id = Guid.NewGuid(), DrawerId = d.Id, Type = type, Amount = amount, ReferenceNumber = reference, Notes = notes,
            CreatedOn = s.Now, CreatedBy = ctx.Me().UserId
        });
        d.LastModifiedOn = s.Now;
    }

    private static Expense NewExpense(Store s, HttpContext ctx, Guid branchId, Guid categoryId, decimal amount, string description,
        string? vendor, string? receipt, string? notes, ExpenseKind kind, Guid? drawerId)
    {
        if (s.ExpenseCategories.FirstOrDefault(c => c.Id == categoryId) is not { IsActive: true })
            throw Refusal.Invalid("expenseCategoryId", "Choose an active expense category.");
        if (string.IsNullOrWhiteSpace(description)) throw Refusal.Invalid("description", "The description is required.");
        var e = new Expense
        {
            Id = Guid.NewGuid(), BranchId = branchId, BusinessDate = s.OpenDay(branchId)?.BusinessDate ?? s.Today, CategoryId = categoryId,
            PaymentType = kind, Amount = amount, Description = description, VendorName = vendor, ReceiptNumber = receipt, Notes = notes,
            DrawerId = drawerId, ReferenceNumber = $"EXP-{s.Expenses.Count + 1:0000}", CreatedOn = s.Now, CreatedBy = ctx.Me().UserId
        };
        s.Expenses.Add(e);
        return e;
    }

    private static ExpenseDto ExpenseDto(Store s, Expense e) => new()
    {
        ReferenceNumber = e.ReferenceNumber, Description = e.Description, VendorName = e.VendorName, Amount = e.Amount,
        CategoryName = s.ExpenseCategories.FirstOrDefault(c => c.Id == e.CategoryId)?.Name,
        PaymentType = Store.As<ExpensePaymentType>(e.PaymentType), CreatedOn = e.CreatedOn
    };

    private static PettyCashAdvanceDto AdvanceDto(Store s, Advance a) => new()
    {
        Id = a.Id, CashDrawerId = a.DrawerId, CashDrawerName = s.Drawers.FirstOrDefault(d => d.Id == a.DrawerId)?.Name,
        BusinessDayId = a.BusinessDayId, BranchId = a.BranchId, GivenToEmployeeId = a.GivenToEmployeeId,
        GivenToEmployeeName = a.GivenToEmployeeName, AmountGiven = a.AmountGiven, Status = Store.As<PettyCashAdvanceStatus>(a.State),
        AmountSpent = a.AmountSpent, AmountReturned = a.AmountReturned, SettledAt = a.SettledAt, ExpenseId = a.ExpenseId,
        Purpose = a.Purpose, ReferenceNumber = a.ReferenceNumber, Notes = a.Notes, CreatedOn = a.CreatedOn, CreatedByName = s.NameOf(a.CreatedBy)
    };
}
