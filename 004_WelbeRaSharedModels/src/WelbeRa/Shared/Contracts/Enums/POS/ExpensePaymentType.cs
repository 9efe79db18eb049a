namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>How an expense was paid.</summary>
public enum ExpensePaymentType
{
    CashPayment
}
