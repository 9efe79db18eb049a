namespace WelbeRa.Shared.Authentication;

/// <summary>
/// Constants only; the struct is never meant to hold data.
/// </summary>
public struct ApplicationClaimTypes
{
    public const string UserId = "user_id";
    public const string UserName = "user_name";
    public const string SignInName = "sign_in_name";
    public const string EmailId = "user_email";
    public const string TenantId = "tenant_id";
    public const string BranchId = "branch_id";

    /// <summary>
    /// Unlike the other snake_case names, this value is capitalised, and token readers must match
    /// it exactly.
    /// </summary>
    public const string Jti = "Jti";

    // Support tokens: the customer's account id.
    public const string CustomerAccountId = "customer_account_id";

    // Support tokens: the support session id.
    public const string SupportSessionId = "support_session_id";

    // Support tokens: whether the token allows changes.
    public const string SupportAllowsChanges = "support_allows_changes";
}
