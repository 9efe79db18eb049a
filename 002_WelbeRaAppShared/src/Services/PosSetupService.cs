using Microsoft.Extensions.Logging;
using WelbeRa.App.Shared.Models.Offline;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Models.POS.CashDrawers;
using WelbeRa.Shared.Models.POS.PaymentMethods;
using WelbeRa.Shared.Models.POS.Setup;
using WelbeRa.Shared.Models.POS.Settings;
using WelbeRa.Shared.Models.POS.Shifts;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Service to check POS setup status: Business Day → Shift → Cash Drawer → Ready
/// Cashier should follow this exact flow.
/// On a POS device that has lost its connection, the status is rebuilt from the
/// setup the cashier confirmed earlier (stored locally).
/// </summary>
public class PosSetupService
{
    private readonly IBusinessDayClient _businessDayClient;
    private readonly IShiftClient _shiftClient;
    private readonly ICashDrawerClient _cashDrawerClient;
    private readonly IPosTenantSettingsClient _tenantSettingsClient;
    private readonly IPaymentMethodClient _paymentMethodClient;
    private readonly AuthService _authService;
    private readonly PosConfigurationService _posConfigService;
    private readonly ConnectivityService _connectivity;
    private readonly LocalDatabaseService _localDatabase;
    private readonly BranchDataCache _branchData;
    private readonly ILogger<PosSetupService> _logger;

    // Cache duration for settings (5 minutes)
    private static readonly TimeSpan SettingsCacheDuration = TimeSpan.FromMinutes(5);
    private PosTenantSettingDto? _cachedTenantSettings;
    private DateTime _settingsCacheTime;
    private PaymentMethodDto? _cachedCashMethod;
    private DateTime _cashMethodCacheTime;

    public PosSetupService(
        IBusinessDayClient businessDayClient,
        IShiftClient shiftClient,
        ICashDrawerClient cashDrawerClient,
        IPosTenantSettingsClient tenantSettingsClient,
        IPaymentMethodClient paymentMethodClient,
        AuthService authService,
        PosConfigurationService posConfigService,
        ConnectivityService connectivity,
        LocalDatabaseService localDatabase,
        BranchDataCache branchData,
        ILogger<PosSetupService> logger)
    {
        _branchData = branchData;
        _businessDayClient = businessDayClient;
        _shiftClient = shiftClient;
        _cashDrawerClient = cashDrawerClient;
        _tenantSettingsClient = tenantSettingsClient;
        _paymentMethodClient = paymentMethodClient;
        _authService = authService;
        _posConfigService = posConfigService;
        _connectivity = connectivity;
        _localDatabase = localDatabase;
        _logger = logger;
    }

    /// <summary>
    /// An unparsable or missing id becomes Guid.Empty, which GetSetupStatusAsync treats as "not
    /// configured" and refuses to go further.
    /// </summary>
    private Guid CurrentBranchId => Guid.TryParse(_authService.CurrentBranchId, out var id) ? id : Guid.Empty;
    private Guid CurrentUserId => Guid.TryParse(_authService.UserId, out var id) ? id : Guid.Empty;

    /// <summary>
    /// Gets the current POS setup status with 4-step flow:
    /// 1. Business Day (check if open / can open)
    /// 2. Shift (check if has open shift or can auto-create)
    /// 3. Cash Drawer (check if open drawer exists)
    /// 4. Ready to sell
    /// </summary>
    public async Task<PosSetupStatusDto> GetSetupStatusAsync(bool includeStaleDays = false)
    {
        var status = new PosSetupStatusDto();

        _logger.LogInformation("=== POS SETUP CHECK STARTING ===");
        _logger.LogInformation("CurrentBranchId: {BranchId}, CurrentUserId: {UserId}", CurrentBranchId, CurrentUserId);

        // CHECK 0: Must have Branch ID
        if (CurrentBranchId == Guid.Empty)
        {
            status.IsReady = false;
            status.Message = "No branch configured. Please complete device setup first.";
            status.RedirectUrl = "/pos-setup";
            return status;
        }

        // CHECK 0.1: Must have valid user ID (in panic state if missing)
        if (CurrentUserId == Guid.Empty)
        {
            _logger.LogWarning("User ID is empty. User session may be invalid.");
            status.IsReady = false;
            status.Message = "User session is invalid. Please log in again.";
            status.RedirectUrl = "/login";
            return status;
        }

        // CHECK 0.5: Must have currency settings (critical for accurate order calculations)
        var currencySymbol = await _posConfigService.GetCurrencySymbolRawAsync();
        if (string.IsNullOrEmpty(currencySymbol))
        {
            _logger.LogWarning("Currency not configured. Redirecting to POS setup.");
            status.IsReady = false;
            status.Message = "Currency not configured. Please reconfigure the POS device.";
            status.RedirectUrl = "/pos-setup";
            return status;
        }

        // Offline: rebuild the status from the setup confirmed earlier
        if (!_connectivity.IsApiReachable)
            return await GetOfflineStatusAsync(status);

        // All server calls start here before any is awaited, so they run concurrently; later steps
        // await tasks already in flight. A step that returns early leaves its remaining tasks
        // unobserved, and their results are simply dropped.
        try
        {
            // ========== PARALLEL: Fire ALL API calls at once ==========
            var pendingReviewTask = _businessDayClient.GetAutoClosedPendingReviewAsync(CurrentBranchId);
            // Stale days are fetched only on request. With a null task,
            // CheckBusinessDayStatusAsync skips that step.
            var staleDaysTask = includeStaleDays
                ? _businessDayClient.GetStaleBusinessDaysAsync(CurrentBranchId)
                : null;
            var openDayTask = _businessDayClient.GetOpenBusinessDayAsync(CurrentBranchId);
            var activeShiftTask = _shiftClient.GetActiveShiftAsync(CurrentBranchId);
            var cashAcceptedTask = LookUpCashAcceptedAsync();
            // Only the first page of up to 100 drawers is read. An open drawer beyond that page is
            // not seen.
            var drawersTask = _cashDrawerClient.GetAllAsync(pageNumber: 1, pageSize: 100);

            // If the server is unreachable, rebuild the status from the stored setup
            if (await IsUnreachableAsync(openDayTask))
                return await GetOfflineStatusAsync(status);

            // ========== CHECK 1.5: PENDING REVIEW (auto-closed days) ==========
            await CheckPendingReviewBusinessDaysAsync(status, pendingReviewTask);

            // BLOCK: If there are auto-closed days pending review, redirect to pending review page
            if (status.BusinessDay.StaleAutoCloseOccurred && status.BusinessDay.AutoClosedCount > 0)
            {
                status.CurrentStep = 1;
                status.RedirectUrl = "/pos/pending-review";
                status.Message = $"{status.BusinessDay.AutoClosedCount} business day(s) need manager approval before continuing.";
                _logger.LogWarning(">>> Pending review days found. Redirecting to approval.");
                return status;
            }

            // ========== STEP 1: BUSINESS DAY (BLOCKING) ==========
            _logger.LogInformation("Step 1: Checking Business Day...");
            // The stale-day check runs before the open-day result is read. Even so, it sets only
            // HasStaleDays and never StaleAutoCloseOccurred, so the block that follows only fires
            // from flags left by the pending-review step.
            await CheckBusinessDayStatusAsync(status, openDayTask, staleDaysTask);

            // BLOCK: If stale days were processed, redirect to pending review (forced)
            if (status.BusinessDay.StaleAutoCloseOccurred && status.BusinessDay.AutoClosedCount > 0)
            {
                status.CurrentStep = 1;
                status.RedirectUrl = "/pos/pending-review";
                status.Message = $"{status.BusinessDay.AutoClosedCount} business day(s) were auto-closed and need manager approval.";
                _logger.LogWarning(">>> Stale days auto-closed. Redirecting to pending review.");
                return status;
            }

            // This is reached when no day is open, and also when the open-day call fails with
            // CanOpen false and a BlockedReason set. Both send the cashier to the start-day page.
            if (!status.BusinessDay.IsOpen)
            {
                // The server answered and says no business day is open, so forget
                // any state confirmed earlier rather than keep answering for it.
                if (await AnsweredAsync(openDayTask))
                    await ForgetSetupStateAsync();

                status.CurrentStep = 1;
                status.RedirectUrl = "/cashier/start-day";
                status.Message = "Please open the business day to start operations.";
                _logger.LogInformation(">>> Business Day NOT OPEN. Redirecting to open.");
                return status;
            }

            // ========== STEP 2: SHIFT (AUTO-CREATE) ==========
            _logger.LogInformation("Step 2: Checking Shift...");
            // The shift step never blocks. Whether a shift is found, created, or neither, the flow
            // goes on to the cash check.
            await CheckShiftStatusAsync(status, activeShiftTask);

            // ========== STEP 3: CASH DRAWER (IF REQUIRED) ==========
            bool? cashAcceptedAnswer = null;
            try
            {
                cashAcceptedAnswer = await cashAcceptedTask;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to check CASH payment method status. Assuming cash not accepted.");
            }

            // An unknown cash answer is treated as "not accepted", so the drawer check is skipped
            // and the terminal can still reach the ready state.
            var cashAccepted = cashAcceptedAnswer ?? false;
            _logger.LogInformation("Step 3: Checking Cash Drawer (CashAccepted={CashAccepted})...", cashAccepted);

            if (cashAccepted)
            {
                await CheckCashDrawerStatusAsync(status, drawersTask, isRequired: true);

                // The server answered, so the setup confirmed now replaces
                // whatever was stored before.
                if (await AnsweredAsync(drawersTask))
                    await RememberSetupStateAsync(status);

                if (!status.CashDrawer.HasOpenDrawer)
                {
                    status.CurrentStep = 2;
                    status.RedirectUrl = "/cashier/start-day";
                    status.Message = "Please open a cash drawer to continue.";
                    _logger.LogInformation(">>> No open drawer. Redirecting to open drawer.");
                    return status;
                }
            }
            else
            {
                _logger.LogInformation("Cash Drawer check SKIPPED (CASH payment method not active)");
                status.CashDrawer.IsDrawerRequired = false;
                status.CashDrawer.HasOpenDrawer = true;

                // The server answered that no cash method is active, so the
                // dependent answers above are known too.
                if (cashAcceptedAnswer.HasValue)
                    await RememberSetupStateAsync(status);
            }

            // ========== ALL CHECKS PASSED ==========
            status.IsReady = true;
            // TotalSteps is used rather than a literal, so CurrentStep always matches what the DTO
            // declares as the final step.
            status.CurrentStep = status.TotalSteps;
            status.RedirectUrl = "/menu";
            status.Message = "POS is ready. Start taking orders!";
            _logger.LogInformation("=== ALL CHECKS PASSED! POS IS READY ===");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error checking POS setup status");
            status.Message = "Error checking POS status. Please try again.";
            status.IsReady = false;
            // On error, redirect to POS home page
            status.RedirectUrl = "/dashboard";
        }

        return status;
    }

    /// <summary>
    /// Quick check if POS is ready for sales.
    /// Also checks device setup (branch, currency).
    /// </summary>
    public async Task<bool> IsPosReadyAsync()
    {
        var status = await GetSetupStatusAsync();
        return status.IsReady;
    }

    /// <summary>
    /// Gets the next action URL for cashier.
    /// </summary>
    public async Task<string?> GetNextActionUrlAsync()
    {
        var status = await GetSetupStatusAsync();
        return status.IsReady ? null : status.RedirectUrl;
    }

    /// <summary>
    /// Gets current tenant settings (auto-open, auto-create drawer, etc.)
    /// Uses caching to avoid repeated API calls.
    /// </summary>
    public async Task<PosTenantSettingDto?> GetTenantSettingsAsync()
    {
        // Return cached settings if still valid
        if (_cachedTenantSettings != null &&
            (DateTime.UtcNow - _settingsCacheTime) < SettingsCacheDuration)
        {
            return _cachedTenantSettings;
        }

        try
        {
            // When a branch is known, settings come only from the branch data cache and the
            // settings client is never called. A null result returns whatever was cached before,
            // possibly null.
            if (CurrentBranchId != Guid.Empty)
            {
                var stored = await _branchData.GetTenantSettingsAsync(CurrentBranchId);
                if (stored is not null)
                {
                    _cachedTenantSettings = stored.Value;
                    // Settings that did not come live are stamped with MinValue, so they are
                    // served once and fetched again on the next call instead of being held for 5
                    // minutes.
                    _settingsCacheTime = stored.IsLive ? DateTime.UtcNow : DateTime.MinValue;
                }
                return _cachedTenantSettings;
            }

            var result = await _tenantSettingsClient.GetSettingsAsync();
            if (result.IsSuccess && result.Data != null)
            {
                _cachedTenantSettings = result.Data;
                _settingsCacheTime = DateTime.UtcNow;
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to load tenant settings");
        }

        return _cachedTenantSettings;
    }

    /// <summary>
    /// Clears the cached settings (use after updating settings).
    /// </summary>
    public void ClearSettingsCache()
    {
        _cachedTenantSettings = null;
        _cachedCashMethod = null;
    }

    /// <summary>
    /// Whether the CASH payment method exists and is active for this tenant.
    /// When CASH is not accepted, cash-drawer / shift warnings & blocks for cash sales do not apply.
    /// </summary>
    private async Task<bool> IsCashAcceptedAsync()
    {
        // If the server couldn't answer and nothing fresh is cached,
        // assume cash is not accepted.
        return (await LookUpCashAcceptedAsync()) ?? false;
    }

    /// <summary>
    /// The CASH answer: cached while fresh, otherwise asked from the server;
    /// <see langword="null"/> when the server cannot answer.
    /// </summary>
    private async Task<bool?> LookUpCashAcceptedAsync()
    {
        // Only a found method is cached. A "not found" or unknown answer is fetched again on every
        // call.
        if (_cachedCashMethod == null ||
            (DateTime.UtcNow - _cashMethodCacheTime) >= SettingsCacheDuration)
        {
            var result = await _paymentMethodClient.GetByCodeAsync("CASH");
            if (!result.IsSuccess || result.Data == null)
            {
                // "Not found" is a real answer — CASH is genuinely not configured.
                if (result.IsSuccess || result.ErrorCode == "NOT_FOUND")
                    return false;

                // Unreachable or transient failure: the answer is unknown.
                return null;
            }

            _cachedCashMethod = result.Data;
            _cashMethodCacheTime = DateTime.UtcNow;
        }

        // A cached method that is inactive still counts as a definite "no" until the 5 minutes run
        // out.
        return _cachedCashMethod.IsActive;
    }

    /// <summary>
    /// Critical check: Returns an alert if cash drawer is needed but not open.
    /// </summary>
    public async Task<List<CriticalAlert>> GetCriticalAlertsAsync()
    {
        var alerts = new List<CriticalAlert>();

        try
        {
            // =========================================================================
            // CASH DRAWER WARNING — ONLY IF CASH PAYMENT METHOD IS ACCEPTED
            // When CASH is not an active payment method, no cash drawer is needed.
            // =========================================================================
            var cashAccepted = await IsCashAcceptedAsync();
            _logger.LogInformation("GetCriticalAlertsAsync - CashAccepted: {CashAccepted}", cashAccepted);

            if (cashAccepted)
            {
                // AUTHORITATIVE: Check real-time if an OPEN drawer exists via API
                var drawersResult = await _cashDrawerClient.GetOpenDrawersAsync();
                // A failed call counts as no open drawer, so an unreachable server raises the
                // warning rather than hiding it.
                var hasOpenDrawer = drawersResult.IsSuccess &&
                    (drawersResult.Data?.Any(d => d.Status == CashDrawerStatus.Open) ?? false);

                _logger.LogInformation("GetCriticalAlertsAsync - DrawersResult: Success={Success}, Count={Count}, HasOpenDrawer={HasOpen}",
                    drawersResult.IsSuccess, drawersResult.Data?.Count ?? 0, hasOpenDrawer);

                if (!hasOpenDrawer)
                {
                    alerts.Add(new CriticalAlert
                    {
                        Type = CriticalAlertType.Warning,
                        Title = "Cash Drawer Not Open",
                        Message = "No open cash drawer. You will not be able to create orders until you open a cash drawer.",
                        ActionText = "Open Cash Drawer",
                        ActionUrl = "/cash-drawer"
                    });
                    _logger.LogInformation("GetCriticalAlertsAsync - Added cash drawer warning alert");
                }
            }
            else
            {
                _logger.LogInformation("GetCriticalAlertsAsync - CASH payment method not active, skipping drawer alert check");
            }
        }
        catch (Exception ex)
        {
            // Any failure yields whatever alerts were added up to that point, often none, rather
            // than throwing to the caller.
            _logger.LogWarning(ex, "Error checking critical alerts");
        }

        _logger.LogInformation("GetCriticalAlertsAsync - Returning {Count} alerts", alerts.Count);
        return alerts;
    }

    // ==================== OFFLINE STATUS ====================

    /// <summary>
    /// Rebuilds the setup status from the setup the cashier confirmed earlier.
    /// Only a checked-off business day saved that way lets the cashier keep
    /// selling; nothing stored means the status check has to be retried once
    /// the server is back.
    /// </summary>
    private async Task<PosSetupStatusDto> GetOfflineStatusAsync(PosSetupStatusDto status)
    {
        status.IsOffline = true;

        CachedSetupState? state = null;
        try
        {
            state = await _localDatabase.GetSetupStateAsync(CurrentBranchId);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Could not read the stored setup state");
        }

        // A read failure is handled like no stored state, and selling is blocked. The redirect
        // goes to the dashboard because opening a day needs the server.
        if (state is null)
        {
            status.IsReady = false;
            status.CurrentStep = 1;
            status.BusinessDay = new BusinessDaySetupStatus
            {
                IsOpen = false,
                CanOpen = false,
                BlockedReason = "No business day is open on this POS device. Open one when the server is back."
            };
            status.Message = "No business day is open on this POS device. Open one when the server is back.";
            status.RedirectUrl = "/dashboard";

            _logger.LogWarning(">>> Offline with no stored open business day; cannot sell");
            return status;
        }

        // Business day
        status.BusinessDay = new BusinessDaySetupStatus
        {
            IsOpen = true,
            CurrentBusinessDayId = state.BusinessDayId,
            DayNumber = state.DayNumber,
            BusinessDate = DateOnly.FromDateTime(state.BusinessDate),
            OpenedAt = state.DayOpenedAt,
            CanOpen = false
        };

        // Shift — only the cashier who opened it keeps it
        status.Shift = state.ShiftUserId == CurrentUserId && state.ShiftId is not null
            ? new ShiftSetupStatus
            {
                HasActiveShift = true,
                CurrentShiftId = state.ShiftId,
                ShiftNumber = state.ShiftNumber,
                StartedAt = state.ShiftStartedAt,
                CanClockIn = false
            }
            : new ShiftSetupStatus
            {
                HasActiveShift = false,
                CanClockIn = false
            };

        // Cash drawer — a method that needs one is only ready to sell while that
        // drawer is still open, because selling without it leaves the day unbalanced
        var hasDrawer = !state.DrawerRequired || state.DrawerId is not null;
        status.CashDrawer = new CashDrawerSetupStatus
        {
            IsDrawerRequired = state.DrawerRequired,
            HasOpenDrawer = hasDrawer,
            CurrentDrawerId = state.DrawerId,
            DrawerName = state.DrawerName,
            CurrentBalance = state.DrawerBalance,
            CanOpenDrawer = false
        };

        if (!hasDrawer)
        {
            status.CashDrawer.BlockedReason = "No cash drawer is open on this POS device. Open one when the server is back.";
            status.IsReady = false;
            status.CurrentStep = 2;
            status.Message = "No cash drawer is open on this POS device. Open one when the server is back.";
            status.RedirectUrl = "/dashboard";

            _logger.LogWarning(">>> Offline with day {DayNumber} open but no cash drawer; cannot sell", state.DayNumber);
            return status;
        }

        // ConfirmedAt is saved as UtcNow, but the store may return it with an unspecified kind. It
        // is marked as UTC before being shown in local time.
        var confirmedAt = DateTime.SpecifyKind(state.ConfirmedAt, DateTimeKind.Utc).ToLocalTime();

        status.IsReady = true;
        status.CurrentStep = status.TotalSteps;
        status.RedirectUrl = "/menu";
        status.Message = $"Offline. Using business day {state.DayNumber}, last confirmed at {confirmedAt:t}.";

        _logger.LogInformation(">>> Offline: using stored business day {DayNumber} confirmed at {ConfirmedAt:O}", state.DayNumber, state.ConfirmedAt);
        return status;
    }

    /// <summary>
    /// Stores a business day, shift and cash drawer confirmed by the server, so
    /// that a locally checked-off setup can be offered again offline.
    /// </summary>
    private async Task RememberSetupStateAsync(PosSetupStatusDto status)
    {
        var businessDay = status.BusinessDay;
        // Without an open day that has an id, nothing is stored and any previous state is kept.
        if (!businessDay.IsOpen || businessDay.CurrentBusinessDayId is not { } businessDayId)
            return;

        try
        {
            // Drawer details are stored only when a drawer is both required and open. In every
            // other case DrawerId is null, which offline mode reads as no open drawer when
            // DrawerRequired is true.
            var drawerOpen = status.CashDrawer.IsDrawerRequired && status.CashDrawer.HasOpenDrawer;
            var shift = status.Shift;

            await _localDatabase.SaveSetupStateAsync(new CachedSetupState
            {
                BranchId = CurrentBranchId,
                BusinessDayId = businessDayId,
                DayNumber = businessDay.DayNumber ?? string.Empty,
                BusinessDate = (businessDay.BusinessDate ?? DateOnly.FromDateTime(DateTime.Today)).ToDateTime(TimeOnly.MinValue),
                DayOpenedAt = businessDay.OpenedAt ?? DateTime.UtcNow,
                DrawerRequired = status.CashDrawer.IsDrawerRequired,
                DrawerId = drawerOpen ? status.CashDrawer.CurrentDrawerId : null,
                DrawerName = drawerOpen ? status.CashDrawer.DrawerName : null,
                DrawerBalance = drawerOpen ? status.CashDrawer.CurrentBalance : null,
                ShiftUserId = shift.HasActiveShift ? CurrentUserId : null,
                ShiftId = shift.HasActiveShift ? shift.CurrentShiftId : null,
                ShiftNumber = shift.HasActiveShift ? shift.ShiftNumber : null,
                ShiftStartedAt = shift.HasActiveShift ? shift.StartedAt : null,
                ConfirmedAt = DateTime.UtcNow
            });
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Could not store the setup state for offline use");
        }
    }

    /// <summary>
    /// Removes the stored setup state once the server reports the day closed, so
    /// that the cashier cannot sell offline against a day that is gone.
    /// </summary>
    private async Task ForgetSetupStateAsync()
    {
        try
        {
            await _localDatabase.DeleteSetupStateAsync(CurrentBranchId);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Could not clear the stored setup state");
        }
    }

    /// <summary>
    /// Whether the call got an answer from the server, even one that says no.
    /// </summary>
    private static async Task<bool> AnsweredAsync<T>(Task<Result<T>> call)
    {
        // An exception counts as "no answer". Callers then leave the stored state untouched.
        try { return (await call).IsSuccess; }
        catch { return false; }
    }

    /// <summary>
    /// True when the call's result reports that the server could not be reached.
    /// </summary>
    private static async Task<bool> IsUnreachableAsync<T>(Task<Result<T>> call)
    {
        // An exception is not treated as unreachable here. A call that throws falls through to the
        // normal checks, which record their own errors.
        try { return ServerUnreachable.Is(await call); }
        catch { return false; }
    }

    /// <summary>
    /// Fills in the auto-closed days waiting for review. A failed call is logged and treated as
    /// none pending, so it cannot block selling.
    /// </summary>
    private async Task CheckPendingReviewBusinessDaysAsync(PosSetupStatusDto status, Task<Result<List<BusinessDayListDto>>> pendingReviewTask)
    {
        try
        {
            var result = await pendingReviewTask;

            if (result.IsSuccess && result.Data != null && result.Data.Any())
            {
                var pendingReviewDays = result.Data;
                _logger.LogWarning("Found {Count} auto-closed business days pending review", pendingReviewDays.Count);

                status.BusinessDay.StaleAutoCloseOccurred = true;
                status.BusinessDay.AutoClosedCount = pendingReviewDays.Count;
                status.BusinessDay.HasStaleDays = true;
                status.BusinessDay.StaleDays = pendingReviewDays.Select(d => new StaleBusinessDayInfo
                {
                    Id = d.Id,
                    DayNumber = d.DayNumber,
                    BusinessDate = d.BusinessDate,
                    OpenedAt = d.OpenedAt,
                    HoursOpen = d.ClosedAt.HasValue ? (int)(d.ClosedAt.Value - d.OpenedAt).TotalHours : 0
                }).ToList();
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Error checking for pending review business days");
        }
    }

    /// <summary>
    /// Fills in the business-day part of the status. A failure leaves CanOpen false with a
    /// BlockedReason, so the cashier is not invited to open a day while the state is unknown.
    /// </summary>
    private async Task CheckBusinessDayStatusAsync(PosSetupStatusDto status, Task<Result<BusinessDayDto>> openDayTask, Task<Result<List<BusinessDayListDto>>>? staleDaysTask)
    {
        try
        {
            // Check for stale days FIRST (blocking)
            if (staleDaysTask != null)
            {
                await CheckAndHandleStaleBusinessDaysAsync(status, staleDaysTask);
            }

            // Then check open day status (task already fired in parallel)
            var openDayResult = await openDayTask;
            // A Guid.Empty id counts as "no open day", even when the call succeeded.
            if (openDayResult.IsSuccess && openDayResult.Data != null && openDayResult.Data.Id != Guid.Empty)
            {
                status.BusinessDay.IsOpen = true;
                status.BusinessDay.CurrentBusinessDayId = openDayResult.Data.Id;
                status.BusinessDay.DayNumber = openDayResult.Data.DayNumber;
                status.BusinessDay.BusinessDate = openDayResult.Data.BusinessDate;
                status.BusinessDay.OpenedAt = openDayResult.Data.OpenedAt;
                status.BusinessDay.CanOpen = false;
                _logger.LogInformation("Business Day OPEN: {DayNumber}", openDayResult.Data.DayNumber);
            }
            else
            {
                status.BusinessDay.IsOpen = false;
                status.BusinessDay.CanOpen = true;
                _logger.LogInformation("No open business day found");
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error checking business day status");
            // The status is replaced as a whole, which also drops any stale-day flags set before
            // the failure.
            status.BusinessDay = new BusinessDaySetupStatus
            {
                IsOpen = false,
                CanOpen = false,
                BlockedReason = "Unable to check business day status. Check your connection."
            };
        }
    }

    /// <summary>
    /// Records days still left open, without closing them. The name notwithstanding, nothing here
    /// changes server state.
    /// </summary>
    private async Task CheckAndHandleStaleBusinessDaysAsync(PosSetupStatusDto status, Task<Result<List<BusinessDayListDto>>> staleDaysTask)
    {
        try
        {
            _logger.LogInformation("=== STALE DAY CHECK START for Branch: {BranchId} ===", CurrentBranchId);
            var staleDaysResult = await staleDaysTask;
            _logger.LogInformation("GetStaleBusinessDaysAsync: Success={Success}, Count={Count}",
                staleDaysResult.IsSuccess, staleDaysResult.Data?.Count ?? 0);

            if (!staleDaysResult.IsSuccess || staleDaysResult.Data == null || !staleDaysResult.Data.Any())
            {
                _logger.LogInformation("No stale business days found");
                return;
            }

            var staleDays = staleDaysResult.Data;
            _logger.LogWarning("Found {Count} stale business days that need attention", staleDays.Count);
            status.BusinessDay.HasStaleDays = true;
            status.BusinessDay.StaleDays = staleDays.Select(d => new StaleBusinessDayInfo
            {
                Id = d.Id,
                DayNumber = d.DayNumber,
                BusinessDate = d.BusinessDate,
                OpenedAt = d.OpenedAt,
                HoursOpen = (int)(DateTime.UtcNow - d.OpenedAt).TotalHours
            }).ToList();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Error checking stale business days");
        }
    }

    /// <summary>
    /// Uses the active shift if there is one; otherwise it tries to open a shift for the current
    /// user. When that fails, CanClockIn is true so the cashier can retry by hand.
    /// </summary>
    private async Task CheckShiftStatusAsync(PosSetupStatusDto status, Task<Result<ShiftDto>> activeShiftTask)
    {
        try
        {
            // Check for active shift (task already fired in parallel)
            var activeShiftResult = await activeShiftTask;
            if (activeShiftResult.IsSuccess && activeShiftResult.Data != null && activeShiftResult.Data.Id != Guid.Empty)
            {
                status.Shift = new ShiftSetupStatus
                {
                    HasActiveShift = true,
                    CurrentShiftId = activeShiftResult.Data.Id,
                    ShiftNumber = activeShiftResult.Data.ShiftNumber,
                    StartedAt = activeShiftResult.Data.StartedAt,
                    CanClockIn = false
                };
                _logger.LogInformation("Active Shift found: {ShiftNumber}", activeShiftResult.Data.ShiftNumber);
            }
            else
            {
                // No active shift - auto-create one
                _logger.LogInformation("No active shift found, auto-creating...");

                var createShiftDto = new CreateShiftDto
                {
                    BranchId = CurrentBranchId,
                    EmployeeId = CurrentUserId,
                    Notes = "Auto clock-in on login"
                };

                // This call only happens after the business-day step has confirmed an open day, so
                // a shift is never auto-created without one.
                var createResult = await _shiftClient.OpenShiftAsync(createShiftDto);
                if (createResult.IsSuccess && createResult.Data != null)
                {
                    status.Shift = new ShiftSetupStatus
                    {
                        HasActiveShift = true,
                        CurrentShiftId = createResult.Data.Id,
                        ShiftNumber = createResult.Data.ShiftNumber,
                        StartedAt = createResult.Data.StartedAt,
                        CanClockIn = false
                    };
                    _logger.LogInformation("Auto-created shift {ShiftNumber}", createResult.Data.ShiftNumber);
                }
                else
                {
                    _logger.LogWarning("Failed to auto-create shift: {Errors}", string.Join(", ", createResult.Errors ?? new List<string>()));
                    status.Shift = new ShiftSetupStatus
                    {
                        HasActiveShift = false,
                        CanClockIn = true
                    };
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error checking shift status");
            status.Shift = new ShiftSetupStatus
            {
                HasActiveShift = false,
                CanClockIn = false,
                BlockedReason = "Unable to check shift status. Check your connection."
            };
        }
    }

    /// <summary>
    /// Reads the first open drawer, or else lists the closed drawers as candidates. When the call
    /// is unsuccessful, the status keeps only the IsDrawerRequired flag set above and reports no
    /// open drawer.
    /// </summary>
    private async Task CheckCashDrawerStatusAsync(PosSetupStatusDto status, Task<Result<PaginatedList<CashDrawerListDto>>> drawersTask, bool isRequired = false)
    {
        try
        {
            // Set required flag for UI indicator
            status.CashDrawer.IsDrawerRequired = isRequired;

            // drawers task already fired in parallel at GetSetupStatusAsync start
            var drawersResult = await drawersTask;
            if (drawersResult.IsSuccess && drawersResult.Data?.Items != null)
            {
                // If several drawers are open, only the first one in list order is used.
                var openDrawer = drawersResult.Data.Items.FirstOrDefault(d => d.Status == CashDrawerStatus.Open);
                if (openDrawer != null)
                {
                    status.CashDrawer = new CashDrawerSetupStatus
                    {
                        HasOpenDrawer = true,
                        CurrentDrawerId = openDrawer.Id,
                        DrawerName = openDrawer.Name,
                        CurrentBalance = openDrawer.ExpectedAmount, // Using list DTO
                        CanOpenDrawer = false,
                        IsDrawerRequired = isRequired
                    };
                    _logger.LogInformation("Open drawer found: {DrawerName}", openDrawer.Name);
                }
                else
                {
                    var availableDrawers = drawersResult.Data.Items
                        .Where(d => d.Status == CashDrawerStatus.Closed)
                        .Select(d => new AvailableCashDrawer
                        {
                            Id = d.Id,
                            Name = d.Name,
                            Location = null
                        })
                        .ToList();

                    status.CashDrawer = new CashDrawerSetupStatus
                    {
                        HasOpenDrawer = false,
                        CanOpenDrawer = availableDrawers.Any(),
                        IsDrawerRequired = isRequired,
                        AvailableDrawers = availableDrawers,
                        BlockedReason = !availableDrawers.Any() ? "No cash drawers available." : null
                    };
                    _logger.LogInformation("No open drawer. {Count} available drawers.", availableDrawers.Count);
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error checking cash drawer status");
            status.CashDrawer = new CashDrawerSetupStatus
            {
                HasOpenDrawer = false,
                CanOpenDrawer = false,
                IsDrawerRequired = isRequired,
                BlockedReason = "Unable to check cash drawer status. Check your connection."
            };
        }
    }
}
