/*
 * Decides, after a successful login, where the app navigates and whether the session is kept.
 * ProcessAsync reads the stored branch configuration and then takes one of several paths. With no
 * configuration it goes to setup. If the API is unreachable or access is undecided, it sets the
 * branch and goes to the dashboard. On confirmed access it sets the branch, registers the device
 * and prunes offline profiles, in that order. ValidateBranchAccessAsync and
 * PruneOfflineProfilesAsync read the access response by the same rule: a false result or NOT_FOUND
 * means denied, and any other error is left undecided.
 */
using Microsoft.Extensions.Logging;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Orchestrates post-authentication flow: POS config check, branch access validation,
/// device check-in, and pruning of offline sign-in profiles.
/// </summary>
public class PostAuthenticationService
{
    private readonly AuthService _authService;
    private readonly PosConfigurationService _posConfig;
    private readonly IUserBranchClient _userBranchClient;
    private readonly PermissionService _permissionService;
    private readonly PosDeviceRegistrationService _deviceRegistration;
    /// <summary>
    /// Read once per ProcessAsync, before any server call, to pick the offline path.
    /// </summary>
    private readonly ConnectivityService _connectivity;
    /// <summary>
    /// Holds the user ids whose cached profiles PruneOfflineProfilesAsync re-checks and may remove.
    /// </summary>
    private readonly OfflineSignInStore _offlineSignInStore;
    private readonly ILogger<PostAuthenticationService> _logger;

    public PostAuthenticationService(
        AuthService authService,
        PosConfigurationService posConfig,
        IUserBranchClient userBranchClient,
        PermissionService permissionService,
        PosDeviceRegistrationService deviceRegistration,
        ConnectivityService connectivity,
        OfflineSignInStore offlineSignInStore,
        ILogger<PostAuthenticationService> logger)
    {
        _authService = authService;
        _posConfig = posConfig;
        _userBranchClient = userBranchClient;
        _permissionService = permissionService;
        _deviceRegistration = deviceRegistration;
        _connectivity = connectivity;
        _offlineSignInStore = offlineSignInStore;
        _logger = logger;
    }

    /// <summary>
    /// Runs the full post-authentication flow. Called after successful login.
    /// </summary>
    public async Task<PostAuthResult> ProcessAsync()
    {
        try
        {
            // Step 1: Check POS configuration
            var branchConfig = await _posConfig.GetBranchConfigAsync();
            if (branchConfig == null)
            {
                _logger.LogInformation("PostAuth: POS not configured, redirecting to setup");
                return new PostAuthResult(true, "/pos-setup");
            }

            // branchConfig is a nullable tuple, so Value is read only after the null check above;
            // branchId is the Guid later sent to the server.
            var (branchId, branchName) = branchConfig.Value;

            // If the backend is unreachable (offline / LAN-only mode), the branch
            // access validation and device check-in calls would just time out and
            // block sign-in entirely. The user authenticated successfully against
            // the local offline-sign-in store, so trust that and let them in.
            if (!_connectivity.IsApiReachable)
            {
                _logger.LogInformation(
                    "PostAuth: server unreachable; skipping branch access check and device check-in");
                _authService.SetBranch(branchId.ToString(), branchName);
                return new PostAuthResult(true,
                    _permissionService.HasAnyPosAccess
                        ? "/dashboard?startup=true"
                        : "/dashboard");
            }

            // Step 2: Validate user has access to the configured branch.
            // When the server gives no definite answer, access is treated as
            // "unknown" rather than a hard failure, so the user keeps their session.
            var access = await ValidateBranchAccessAsync(branchId);
            // Like the unreachable path, this skips device registration and profile pruning
            // entirely.
            if (access == BranchAccess.Unknown)
            {
                _logger.LogWarning("PostAuth: could not reach the server to check branch access; continuing offline");
                _authService.SetBranch(branchId.ToString(), branchName);
                return new PostAuthResult(true,
                    _permissionService.HasAnyPosAccess
                        ? "/dashboard?startup=true"
                        : "/dashboard");
            }

            if (access == BranchAccess.Denied)
            {
                _logger.LogWarning("PostAuth: User does not have access to branch {BranchId}", branchId);

                // Check if user has permission to manage settings
                if (_permissionService.HasPermission("POS.Branches.ManageSettings"))
                {
                    // A user allowed to manage settings has the stored branch cleared and is sent
                    // to setup instead of being logged out.
                    await _posConfig.ClearConfigAsync();
                    return new PostAuthResult(true, "/pos-setup");
                }

                // This is the only result with Success false and ShouldLogout true. The message
                // names the configured branch.
                return new PostAuthResult(false, "/login",
                    $"You don't have access to this POS terminal ({branchName}). Please contact your administrator.",
                    ShouldLogout: true);
            }

            // Step 3: Update auth service branch context
            _authService.SetBranch(branchId.ToString(), branchName);

            // Step 4: Register device for remote control
            await _deviceRegistration.RegisterAsync(branchId);

            // Step 5: Prune locally cached sign-in profiles that no longer have
            // access to this branch. Profiles without a definitive answer are kept.
            await PruneOfflineProfilesAsync(branchId);

            // Step 6: Determine redirect
            // If user has POS access, redirect to dashboard with the startup=true flag
            if (_permissionService.HasAnyPosAccess)
            {
                return new PostAuthResult(true, "/dashboard?startup=true");
            }

            return new PostAuthResult(true, "/dashboard");
        }
        catch (Exception ex)
        {
            // The catch covers config lookup, SetBranch and RegisterAsync. Any failure there still
            // returns Success with plain /dashboard, even for users with POS access.
            // PruneOfflineProfilesAsync and ValidateBranchAccessAsync catch their own exceptions,
            // so they never reach this catch.
            _logger.LogError(ex, "PostAuth: Error during post-authentication processing");
            // On error, allow through to default route (fail-open for UX)
            return new PostAuthResult(true, "/dashboard");
        }
    }

    /// <summary>
    /// Three values keep "could not tell" apart from "denied": Unknown lets the user in, while
    /// Denied leads to setup or logout.
    /// </summary>
    private enum BranchAccess { Allowed, Denied, Unknown }

    private async Task<BranchAccess> ValidateBranchAccessAsync(Guid branchId)
    {
        try
        {
            var userIdStr = _authService.UserId;
            // A missing or non-GUID user id, such as "abc", counts as Denied without calling the
            // server.
            if (string.IsNullOrEmpty(userIdStr) || !Guid.TryParse(userIdStr, out var userId))
                return BranchAccess.Denied;

            var result = await _userBranchClient.ValidateUserBranchAccessAsync(userId, branchId);
            // On success, Data true gives Allowed and Data false gives Denied.
            if (result.IsSuccess)
                return result.Data ? BranchAccess.Allowed : BranchAccess.Denied;

            // "NOT_FOUND" is a definite "no access", not a connectivity
            // problem. Anything else means we couldn't tell.
            return result.ErrorCode == "NOT_FOUND" ? BranchAccess.Denied : BranchAccess.Unknown;
        }
        catch (Exception ex)
        {
            // Thrown errors, such as network failures, become Unknown, so ProcessAsync keeps the
            // session instead of hitting its outer catch.
            _logger.LogWarning(ex, "PostAuth: Branch access validation failed, treating access as unknown");
            return BranchAccess.Unknown;
        }
    }

    /// <summary>
    /// Re-validates every locally cached offline sign-in profile against the
    /// <em>current</em> branch. A profile whose user definitely no longer has access
    /// is pruned so their PIN stops working offline.
    /// </summary>
    private async Task PruneOfflineProfilesAsync(Guid branchId)
    {
        try
        {
            // Makes one server call per cached user, one after another. An exception on any user
            // stops checking the rest, but it is only logged.
            foreach (var userId in await _offlineSignInStore.GetUserIdsAsync())
            {
                var result = await _userBranchClient.ValidateUserBranchAccessAsync(userId, branchId);
                // Success with Data false removes the profile, and so does failure with
                // "NOT_FOUND". Failure with any other error code keeps it.
                if ((result.IsSuccess && !result.Data) || (!result.IsSuccess && result.ErrorCode == "NOT_FOUND"))
                    await _offlineSignInStore.RemoveAsync(userId);
                // Failed to reach the server for this one — leave its cached
                // profile alone; the next sign-in will check again.
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "PostAuth: could not check offline sign-in profiles against the branch");
        }
    }

    /// <summary>
    /// NavigateTo is the route to open. ErrorMessage is set only on the denied-without-settings
    /// path. ShouldLogout defaults to false, so every other result keeps the session.
    /// </summary>
    public record PostAuthResult(bool Success, string? NavigateTo, string? ErrorMessage = null, bool ShouldLogout = false);
}
