using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Sdk;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Sdk.Services.Authentication;
using WelbeRa.Shared.Authentication;
using WelbeRa.Shared.Models.Common;
using Microsoft.Extensions.Configuration;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Holds the signed-in staff identity, branch and auth state; every change to that state raises
/// OnAuthStateChanged so listeners can re-render.
/// </summary>
public class AuthService
{
    private const string DutiesKey = "user_duties";

    // Upper bound for the token refresh attempted while restoring a session.
    private static readonly TimeSpan RestoreRefreshTimeout = TimeSpan.FromSeconds(15);

    // Fallback only — used when a refresh token's 'exp' can't be read.
    private static readonly TimeSpan DefaultRefreshTokenLifetime = TimeSpan.FromDays(7);

    private readonly IApiClient _apiClient;
    private readonly IPlatformContext _platformContext;
    private readonly PermissionService _permissionService;
    private readonly DutyService _dutyService;
    private readonly PosConfigurationService _posConfigurationService;
    private readonly OfflineSignInStore _offlineSignInStore;
    private readonly string _apiBaseUrl;
    private AuthenticationResult? _authResult;
    private string? _currentBranchId;
    private string? _currentBranchName;
    private string? _userId;
    private string? _userName;
    private string? _tenantId;
    private bool _isSessionRestored;

    public event Action? OnAuthStateChanged;

    /// <summary>
    /// A restored or offline session has no _authResult, so _isSessionRestored alone keeps such a
    /// user authenticated.
    /// </summary>
    public bool IsAuthenticated => !string.IsNullOrEmpty(_authResult?.Token) || _isSessionRestored;
    /// <summary>
    /// Fields set at login or restore take precedence; claims of the live login response are only
    /// the fallback.
    /// </summary>
    public string? UserId => _userId ?? _authResult?.Claims?.FirstOrDefault(c => c.Type == "user_id")?.Value;
    public string? UserName => _userName ?? _authResult?.Claims?.FirstOrDefault(c => c.Type == "user_name" || c.Type == "name")?.Value;
    public string? TenantId => _tenantId ?? _authResult?.Claims?.FirstOrDefault(c => c.Type == "tenant_id")?.Value;
    public string? CurrentBranchId => _currentBranchId;
    public string? CurrentBranchName => _currentBranchName;

    public AuthService(
        IApiClient apiClient,
        IPlatformContext platformContext,
        PermissionService permissionService,
        DutyService dutyService,
        PosConfigurationService posConfigurationService,
        OfflineSignInStore offlineSignInStore,
        IConfiguration configuration)
    {
        _apiClient = apiClient;
        _platformContext = platformContext;
        _permissionService = permissionService;
        _dutyService = dutyService;
        _posConfigurationService = posConfigurationService;
        _offlineSignInStore = offlineSignInStore;
        // Without ApiSettings:BaseUrl, token refresh goes to a local development address.
        _apiBaseUrl = configuration["ApiSettings:BaseUrl"] ?? "https://localhost:7154";
    }

    /// <summary>
    /// Restores an existing session from locally-stored tokens.
    /// Returns true if a valid session was restored, false if no local session exists
    /// or the stored access token is no longer usable.
    /// </summary>
    public async Task<bool> TryRestoreSessionAsync()
    {
        try
        {
            var token = await _platformContext.GetAccessTokenAsync();
            if (string.IsNullOrEmpty(token))
            {
                return false;
            }

            var expiresAt = await _platformContext.GetTokenExpiryTimeAsync();
            // Tokens expiring within five minutes are refreshed up front rather than used until
            // they fail.
            var isNearExpiry = expiresAt <= DateTime.UtcNow.AddMinutes(5);

            // 'Unreachable' and 'rejected' are told apart: only a confirmed rejection
            // ends the session, a failed connection does not.
            var serverUnreachable = false;

            if (isNearExpiry)
            {
                var refreshToken = await _platformContext.GetRefreshTokenAsync();
                if (string.IsNullOrEmpty(refreshToken))
                {
                    return false;
                }

                // Bound the request so a hung connection can't stall session restore.
                using var httpClient = new HttpClient { Timeout = RestoreRefreshTimeout };
                // A timeout surfaces as TaskCanceledException, so it counts as unreachable below,
                // not as a rejection.
                bool refreshSucceeded;
                try
                {
                    refreshSucceeded = await _platformContext.RefreshTokenAsync(_apiBaseUrl, httpClient);
                }
                catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
                {
                    // Unreachable. The stored token may still be valid, so keep it
                    // and continue in offline mode.
                    serverUnreachable = true;
                    refreshSucceeded = false;
                }

                // Server reached but refresh refused: the session is over.
                if (!refreshSucceeded && !serverUnreachable)
                {
                    return false;
                }

                if (refreshSucceeded)
                {
                    // A successful refresh replaced the stored token, so it is read again before
                    // use.
                    token = await _platformContext.GetAccessTokenAsync();
                    if (string.IsNullOrEmpty(token))
                    {
                        return false;
                    }
                }
            }

            // On confirmed unreachability the stored token is trusted as-is; otherwise
            // it must pass validation.
            if (!serverUnreachable && !await _platformContext.IsTokenValidAsync())
            {
                return false;
            }

            // Must precede the permission and duty fetches, which go through this client.
            _apiClient.SetAuthToken(token);

            // Claims come from the JWT itself, so they are available even when the
            // server was never reached.
            var claims = ParseJwtClaims(token);
            if (claims != null)
            {
                _userId = GetClaimValue(claims, "user_id");
                _userName = GetClaimValue(claims, "user_name") ?? GetClaimValue(claims, "name");
                _tenantId = GetClaimValue(claims, "tenant_id");
            }

            // Prefer cached permissions: they let the app stay usable offline. Only fall
            // back to a server fetch if the cache is empty.
            var cachedPermissions = await _platformContext.GetPermissionsAsync();
            // An empty cache also covers a first start after upgrade; the server fetch result is
            // cached for later offline starts.
            if (cachedPermissions.Count > 0)
            {
                _permissionService.SetPermissions(cachedPermissions);
            }
            else if (await _permissionService.LoadPermissionsAsync())
            {
                await _platformContext.StorePermissionsAsync(_permissionService.GetPermissions());
            }

            // Duties fall back to their cached copy when the fetch fails.
            await LoadDutiesAsync();

            try
            {
                var branchConfig = await _posConfigurationService.GetBranchConfigAsync();
                if (branchConfig.HasValue)
                {
                    // Item1 is stored as its string form; Item2 is the display name.
                    _currentBranchId = branchConfig.Value.Item1.ToString();
                    _currentBranchName = branchConfig.Value.Item2;
                }
            }
            catch
            {
                // Branch restore is best-effort only.
            }

            _isSessionRestored = true;
            OnAuthStateChanged?.Invoke();
            return true;
        }
        catch (Exception)
        {
            // Any other failure is treated as no session, so start-up shows the sign-in screen
            // instead of crashing.
            return false;
        }
    }

    public Task<Result<AuthenticationResult>> LoginAsync(string email, string password, string tenantId) =>
        LoginCoreAsync(new LoginRequest { Email = email, Password = password, TenantId = tenantId }, tenantId);

    /// <summary>
    /// Username logins send an empty tenant; the tenant then comes only from the token's tenant_id
    /// claim.
    /// </summary>
    public Task<Result<AuthenticationResult>> LoginWithUsernameAsync(string username, string password, Guid branchId) =>
        LoginCoreAsync(new LoginRequest { Username = username, BranchId = branchId, Password = password, TenantId = string.Empty }, string.Empty);

    public Task<Result<AuthenticationResult>> LoginWithPinAsync(string username, string pin, Guid branchId) =>
        LoginCoreAsync(new LoginRequest { Username = username, BranchId = branchId, Pin = pin, TenantId = string.Empty }, string.Empty);

    private async Task<Result<AuthenticationResult>> LoginCoreAsync(LoginRequest loginRequest, string tenantId)
    {
        try
        {
            var response = await _apiClient.PostAsync<LoginRequest, AuthenticationResult>("api/auth/login", loginRequest);

            // A response without a token is a failed login, reported as invalid credentials.
            if (response != null && !string.IsNullOrEmpty(response.Token))
            {
                _authResult = response;
                _apiClient.SetAuthToken(response.Token);

                var tokenInfo = new TokenInfo
                {
                    AccessToken = response.Token,
                    RefreshToken = response.RefreshToken ?? string.Empty,
                    ExpiresAt = response.ExpiresAt
                };
                // Tokens are persisted before claims and permissions load so
                // TryRestoreSessionAsync can pick them up after a restart.
                await _platformContext.StoreTokensAsync(tokenInfo);

                _userId = response.Claims?.FirstOrDefault(c => c.Type == "user_id")?.Value;
                _userName = response.Claims?.FirstOrDefault(c => c.Type == "user_name" || c.Type == "name")?.Value;
                // The tenant passed by the caller is used only when the token carries no
                // tenant_id.
                _tenantId = response.Claims?.FirstOrDefault(c => c.Type == "tenant_id")?.Value ?? tenantId;

                // store permissions so they are available after a restart
                if (await _permissionService.LoadPermissionsAsync())
                {
                    await _platformContext.StorePermissionsAsync(_permissionService.GetPermissions());
                }

                await LoadDutiesAsync();

                // the PIN is the local-auth factor for an offline sign-in, so bank it now
                if (!string.IsNullOrEmpty(loginRequest.Pin) && loginRequest.BranchId.HasValue)
                {
                    await SaveOfflineProfileAsync(loginRequest, tokenInfo);
                }

                // A live login replaces any restored session, so authentication now rests on
                // _authResult.
                _isSessionRestored = false;
                OnAuthStateChanged?.Invoke();
                return Result<AuthenticationResult>.Success(response);
            }

            // Thrown errors without an error code fall through to the generic catch with their
            // message.
            return Result<AuthenticationResult>.Failure("Invalid credentials");
        }
        catch (ApiException ex) when (!string.IsNullOrEmpty(ex.ErrorCode))
        {
            // preserve errorCode so callers can branch on it
            return Result<AuthenticationResult>.Failure(ex.Message, ex.ErrorCode);
        }
        catch (Exception ex)
        {
            return Result<AuthenticationResult>.Failure(ex.Message);
        }
    }

    /// <summary>
    /// Signs in with a cached PIN while the API is unreachable, restoring the cached
    /// tokens, permissions and duties of the verified offline profile.
    /// </summary>
    public async Task<OfflineSignInStore.Result> SignInOfflineAsync(string username, string pin, Guid branchId)
    {
        var result = await _offlineSignInStore.VerifyAsync(username, pin, branchId);
        // Any non-success status, or success without a session, is returned untouched and leaves
        // state unchanged.
        if (result.Status != OfflineSignInStore.Status.SignedIn || result.Session is null)
        {
            return result;
        }

        var session = result.Session;

        // Reinstate the cached Bearer material exactly as the online path does, so the next
        // successful call refreshes normally.
        await _platformContext.StoreTokensAsync(new TokenInfo
        {
            AccessToken = session.AccessToken,
            RefreshToken = session.RefreshToken,
            ExpiresAt = session.AccessTokenExpiresAt
        });
        await _platformContext.StorePermissionsAsync(session.Permissions);
        // Both the persisted cache and the in-memory service are set so a later restart restores
        // the same rights.
        _permissionService.SetPermissions(session.Permissions);

        _dutyService.SetDuties(session.Duties);
        await StoreDutiesAsync(session.Duties);

        _apiClient.SetAuthToken(session.AccessToken);

        var claims = ParseJwtClaims(session.AccessToken);

        // No live login result exists offline, so GetToken returns null until the next online
        // login.
        _authResult = null;
        _userId = session.UserId.ToString();
        // Token claims take precedence over the cached display name; the profile value fills in
        // when the token can't be parsed.
        _userName = (claims is not null ? GetClaimValue(claims, "user_name") ?? GetClaimValue(claims, "name") : null)
                    ?? session.DisplayName;
        _tenantId = session.TenantId ?? (claims is not null ? GetClaimValue(claims, "tenant_id") : null);
        _isSessionRestored = true;

        OnAuthStateChanged?.Invoke();
        return result;
    }

    private async Task LoadDutiesAsync()
    {
        // On success the fresh duties replace the cache, keeping offline sign-in current.
        if (await _dutyService.LoadDutiesAsync())
        {
            await StoreDutiesAsync(_dutyService.Duties);
            return;
        }

        // fetch failed — fall back to any cached duties. Only a malformed cache is
        // swallowed; other errors surface.
        try
        {
            var cached = await _platformContext.GetSecureValueAsync(DutiesKey);
            // A missing or empty cache means no duties are set, leaving the duty service as it
            // was.
            var duties = string.IsNullOrEmpty(cached) ? null : JsonSerializer.Deserialize<List<string>>(cached);
            if (duties != null)
            {
                _dutyService.SetDuties(duties);
            }
        }
        catch (JsonException)
        {
            // The cached value is malformed. Treat as no cache rather than failing restore.
        }
    }

    private Task StoreDutiesAsync(IEnumerable<string> duties) =>
        _platformContext.SetSecureValueAsync(DutiesKey, JsonSerializer.Serialize(duties.ToList()));

    /// <summary>
    /// Saves an offline sign-in profile from the JWT claims and the PIN actually used,
    /// so the user can later sign in without the API.
    /// </summary>
    private async Task SaveOfflineProfileAsync(LoginRequest loginRequest, TokenInfo tokenInfo)
    {
        // Profiles are keyed by a GUID user id; without one nothing is saved.
        if (!Guid.TryParse(_userId, out var userId))
        {
            return;
        }

        var claims = ParseJwtClaims(tokenInfo.AccessToken);
        // The sign_in_name claim is preferred; the typed username is the fallback.
        var signInName = (claims is not null ? GetClaimValue(claims, "sign_in_name") : null) ?? loginRequest.Username;
        var email = claims is not null ? GetClaimValue(claims, "user_email") : null;

        await _offlineSignInStore.SaveAsync(new OfflineSignInStore.Capture(
            userId,
            signInName!,
            email,
            _userName ?? loginRequest.Username,
            _tenantId,
            loginRequest.BranchId!.Value,
            loginRequest.Pin!,
            tokenInfo.AccessToken,
            tokenInfo.RefreshToken,
            tokenInfo.ExpiresAt,
            GetRefreshTokenExpiry(tokenInfo.RefreshToken),
            _permissionService.GetPermissions(),
            _dutyService.Duties));
    }

    private static DateTime GetRefreshTokenExpiry(string? refreshToken)
    {
        var claims = string.IsNullOrEmpty(refreshToken) ? null : ParseJwtClaims(refreshToken);
        if (claims != null
            && claims.TryGetValue("exp", out var exp)
            && exp.ValueKind == JsonValueKind.Number
            && exp.TryGetInt64(out var expSeconds))
        {
            // exp is Unix seconds; for example 1700000000 maps to the matching UTC instant.
            return DateTimeOffset.FromUnixTimeSeconds(expSeconds).UtcDateTime;
        }

        // Unreadable or non-numeric exp: assume seven days from now.
        return DateTime.UtcNow.Add(DefaultRefreshTokenLifetime);
    }

    public void SetBranch(string branchId, string branchName)
    {
        _currentBranchId = branchId;
        _currentBranchName = branchName;
        OnAuthStateChanged?.Invoke();
    }

    public async Task LogoutAsync()
    {
        _authResult = null;
        _currentBranchId = null;
        _currentBranchName = null;
        _userId = null;
        _userName = null;
        _tenantId = null;
        _isSessionRestored = false;

        // Stored tokens, cached duties, permissions and in-memory duties are all cleared so a
        // restart can't restore this session.
        await _platformContext.ClearTokensAsync();
        _platformContext.RemoveSecureValue(DutiesKey);
        _permissionService.ClearPermissions();
        _dutyService.Clear();
        OnAuthStateChanged?.Invoke();
    }

    /// <summary>
    /// Fire-and-forget: callers don't wait, and exceptions from LogoutAsync are not observed.
    /// </summary>
    public void Logout() => _ = LogoutAsync();

    /// <summary>
    /// Null for restored and offline sessions even though a token was set on the API client.
    /// </summary>
    public string? GetToken() => _authResult?.Token;

    /// <summary>
    /// Minimal base64url JWT body decoder. Reads the claims segment of a JWT into a
    /// string-keyed dictionary of JSON elements. Returns null if the token is
    /// malformed — callers treat claims as optional/best-effort.
    /// </summary>
    private static Dictionary<string, JsonElement>? ParseJwtClaims(string token)
    {
        try
        {
            var segments = token.Split('.');
            // A JWT has header, payload and signature; anything else yields no claims.
            if (segments.Length != 3)
                return null;

            var body = segments[1];
            // base64url drops padding; for example a 22-character body gains "==" to reach 24.
            // Length mod 4 of 1 is invalid and throws below, giving null.
            switch (body.Length % 4)
            {
                case 2: body += "=="; break;
                case 3: body += "="; break;
            }
            // Maps the URL-safe alphabet back to standard base64 before decoding.
            body = body.Replace('-', '+').Replace('_', '/');

            var jsonBytes = Convert.FromBase64String(body);
            var json = Encoding.UTF8.GetString(jsonBytes);
            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json);
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static string? GetClaimValue(Dictionary<string, JsonElement> claims, string claimType)
    {
        if (claims.TryGetValue(claimType, out var value))
        {
            // Non-string claims such as numbers come back in their raw JSON text, for example
            // "1700000000".
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.ToString();
        }
        return null;
    }
}
