// Stands in for the backend API of the POS app: health, sign-in and refresh, the signed-in user's
// permissions and duties, branch access, branches, areas and the base currency.
using WelbeRa.Shared.Authentication;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Common.Branches;
using WelbeRa.Shared.Models.Common.UserBranches;
using WelbeRa.Shared.Models.Inventory.Currencies;

namespace WelbeRa.Stubs.Api.Endpoints;

public static class AuthEndpoints
{
    public static TimeSpan AccessLifetime { get; set; } = TimeSpan.FromMinutes(60);
    public static readonly TimeSpan RefreshLifetime = TimeSpan.FromDays(7);

    public static void Map(WebApplication app, Store s)
    {
        app.MapGet("api/health", () => Results.Json(new { status = "Healthy", time = DateTime.UtcNow }));

        // Three forms: email + password (+ tenant), username + password + branch, username + PIN + branch.
        app.MapPost("api/auth/login", (LoginRequest req) => s.Bare(() =>
        {
            var name = string.IsNullOrWhiteSpace(req.Email) ? req.Username : req.Email;
            if (string.IsNullOrWhiteSpace(name))
                throw Refusal.Invalid("username", "Enter your email or username.");
            if (!string.IsNullOrEmpty(req.TenantId) && req.TenantId != s.Tenant.Id)
                throw Denied("This sign-in is not known to this business.");
            var user = SignInName.Pick(s.Users, name.Trim(), u => u.UserName, u => u.Email)
                ?? throw Denied("Wrong sign-in name or password.");
            if (!string.IsNullOrEmpty(req.Pin))
            {
                if (user.Pin is null)
                    throw Denied("This user has no PIN; sign in with the password.", ApiErrorCodes.Pos.PinNotSet);
                var check = s.CheckPin(user, req.Pin);
                if (!check.IsValid) throw Denied(check.ErrorMessage!);
            }
            else if (user.Password is null || user.Password != req.Password)
                throw Denied("Wrong sign-in name or password.");

            var branchId = req.BranchId ?? user.DefaultBranchId;
            if (!user.BranchIds.Contains(branchId))
                throw new Refusal(ApiErrorCodes.NoBranchAssigned, "You have no access to this branch.", 403);
            return SignIn(s, user, branchId);
        }));

        // A refresh token works once; the reply carries a new pair.
        app.MapPost("api/auth/refresh", (RefreshTokenRequest req) => s.Bare(() =>
        {
            var claims = Tokens.Read(req.RefreshToken, "refresh") ?? throw Denied("The refresh token is invalid or has expired.");
            var user = s.UserById(Guid.Parse((string)claims[ApplicationClaimTypes.UserId]!));
            if (user is null || !s.UsedRefreshTokens.Add((string)claims[ApplicationClaimTypes.Jti]!))
                throw Denied("The refresh token has already been used.");
            return SignIn(s, user, Guid.Parse((string)claims[ApplicationClaimTypes.BranchId]!), Guid.Parse((string)claims["sid"]!));
        }));

        app.MapGet("api/identity/permissions/current-user", (HttpContext ctx) => s.Bare(() => Caller(s, ctx).PermissionSet.ToList()));
        app.MapGet("api/identity/duties/my", (HttpContext ctx) => s.Bare(() => Caller(s, ctx).DutySet.Order().ToList()));

        // True/false for a known user; 404 (the app reads it as "denied") for an unknown one.
        app.MapGet("api/users/{userId:guid}/branches/{branchId:guid}/validate", (Guid userId, Guid branchId) => s.Bare(() =>
            (s.UserById(userId) ?? throw Refusal.NotFound("The user")).BranchIds.Contains(branchId)
            && s.BranchById(branchId) is { IsActive: true }));

        app.MapGet("api/users/{userId:guid}/branches", (HttpContext ctx, Guid userId) => s.Bare(() =>
        {
            var user = s.UserById(userId) ?? throw Refusal.NotFound("The user");
            var activeOnly = ctx.QBool("activeOnly") ?? false;
            return s.Branches.Where(b => user.BranchIds.Contains(b.Id) && (!activeOnly || b.IsActive))
                .Select(b => Reply.Shape<BranchSelectionDto>(new
                {
                    BranchId = b.Id, BranchName = b.Name, BranchCode = b.Code, b.IsActive,
                    IsDefault = b.Id == user.DefaultBranchId
                })).ToList();
        }));

        app.MapGet("api/areas", (HttpContext ctx) => s.Bare(() =>
            s.Areas.TryGetValue((ctx.Q("countryCode") ?? "KW").ToUpperInvariant(), out var groups) ? groups : []));

        app.MapGet("api/inventory/currencies/base", () => s.Bare(() => Reply.Shape<CurrencyDto>(s.Tenant.Currency)));

        MapBranches(app, s);
    }

    private static void MapBranches(WebApplication app, Store s)
    {
        const string Base = "api/common/branches";
        app.MapGet(Base, (HttpContext ctx) => s.Bare(() =>
        {
            var term = ctx.Q("searchTerm");
            var active = ctx.QBool("isActive");
            var list = s.Branches.Where(b => (active is null || b.IsActive == active)
                && (term is null || b.Name.Contains(term, StringComparison.OrdinalIgnoreCase) || b.Code.Contains(term, StringComparison.OrdinalIgnoreCase)));
            list = ctx.QBool("sortDescending") == true ? list.OrderByDescending(b => b.Name) : list.OrderBy(b => b.Name);
            return ctx.Page(list.Select(ToDto), 20, 1000);
        }));
        app.MapGet(Base + "/default", () => s.Bare(() => ToDto(s.Branches.FirstOrDefault(b => b.IsDefault) ?? throw Refusal.NotFound("The default branch"))));
        app.MapGet(Base + "/by-code/{code}", (string code) => s.Bare(() => ToDto(ByCode(s, code) ?? throw Refusal.NotFound($"Branch {code}"))));
        app.MapGet(Base + "/{id:guid}", (Guid id) => s.Bare(() => ToDto(s.BranchById(id) ?? throw Refusal.NotFound("The branch"))));

        app.MapPost(Base, (CreateBranchRequest req) => s.Bare(() =>
        {
            var b = Reply.Shape<Branch>(req);
            Check(s, b, null);
            b.Id = Guid.NewGuid();
            s.Branches.Add(b);
            return ToDto(b);
        }));

        app.MapPut(Base + "/{id:guid}", (Guid id, UpdateBranchRequest req) => s.Bare(() =>
        {
            var b = s.BranchById(id) ?? throw Refusal.NotFound("The branch");
            if (req.Id != id) throw Refusal.Invalid("id", "The branch id in the URL does not match the body.");
            var edit = Reply.Shape<Branch>(req);
            Check(s, edit, b);
            (b.Name, b.Code, b.BranchType, b.Description, b.Address, b.City, b.State, b.Country, b.PostalCode) =
                (edit.Name, edit.Code, edit.BranchType, edit.Description, edit.Address, edit.City, edit.State, edit.Country, edit.PostalCode);
            (b.ContactPerson, b.ContactPhone, b.ContactEmail, b.IsActive, b.TracksInventory) =
                (edit.ContactPerson, edit.ContactPhone, edit.ContactEmail, edit.IsActive, edit.TracksInventory);
            (b.IsDeliverySupported, b.IsPickupSupported) = (edit.IsDeliverySupported, edit.IsPickupSupported);
            return ToDto(b);
        }));

        app.MapDelete(Base + "/{id:guid}", (Guid id) => s.Bare(() =>
        {
            var b = s.BranchById(id) ?? throw Refusal.NotFound("The branch");
            if (b.IsDefault)
                throw new Refusal(ApiErrorCodes.Conflict, "The default branch cannot be deleted.", 409);
            if (s.BusinessDays.Any(d => d.BranchId == id) || s.Orders.Any(o => o.BranchId == id))
                throw new Refusal(ApiErrorCodes.ForeignKeyViolation, $"{b.Name} has business days or orders and cannot be deleted.", 409);
            s.Branches.Remove(b);
            s.Users.ForEach(u => u.BranchIds.Remove(id));
            return true;
        }));
    }

    private static void Check(Store s, Branch b, Branch? current)
    {
        if (string.IsNullOrWhiteSpace(b.Name)) throw Refusal.Invalid("name", "The branch name is required.");
        if (string.IsNullOrWhiteSpace(b.Code)) throw Refusal.Invalid("code", "The branch code is required.");
        if (ByCode(s, b.Code) is { } other && other != current)
            throw new Refusal(ApiErrorCodes.DuplicateKey, $"Another branch already has the code {b.Code}.", 409);
    }

    private static Branch? ByCode(Store s, string code) => s.Branches.FirstOrDefault(b => string.Equals(b.Code, code, StringComparison.OrdinalIgnoreCase));

    private static BranchDto ToDto(Branch b) => Reply.Shape<BranchDto>(b);

    public static User Caller(Store s, HttpContext ctx) => s.UserById(ctx.Me().UserId) ?? throw new Refusal(ApiErrorCodes.Unauthorized, "The user no longer exists.", 401);

    private static Refusal Denied(string message, string code = ApiErrorCodes.Unauthorized) => new(code, message, 401);

    private static AuthenticationResult SignIn(Store s, User user, Guid branchId, Guid? session = null)
    {
        var sid = session ?? Guid.NewGuid();
        var (token, expiresAt) = Tokens.Issue(user, s.Tenant.Id, branchId, sid, false, AccessLifetime);
        var (refresh, _) = Tokens.Issue(user, s.Tenant.Id, branchId, sid, true, RefreshLifetime);
        return new AuthenticationResult { Token = token, RefreshToken = refresh, ExpiresAt = expiresAt, Claims = Tokens.Claims(token) };
    }
}
