/*
 * A Blazor page at /shift/clock where staff clock in and out of shifts and start or end breaks for
 * the current branch. On load it resolves the branch id from the POS branch config, or from the
 * signed-in user's branch, and otherwise redirects to setup. It then checks for an open business
 * day and, only if one exists, loads the staff list and the branch's Active or OnBreak shifts in
 * parallel. Picking a person, or signing in through the email and password dialog, sets
 * selectedStaff and pinVerified. The shift actions then act on activeShift, using on-behalf
 * endpoints when selectedStaff.CanSelfClockIn is false, and refresh the branch shift list after
 * each success.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using WelbeRa.App.Shared.Components;
using WelbeRa.App.Shared.Services;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.BusinessDays;
using WelbeRa.Shared.Models.POS.Shifts;
using WelbeRa.Shared.Models.POS.UserPin;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// Staff Clock In/Out page - allows employees to clock in or out from their shifts.
/// Displays all users with their clock-in status (not clocked in, clocked in, etc.)
/// </summary>
[Route("/shift/clock")]
[Layout(typeof(MainLayout))]
public partial class ClockInOut
{
    [Inject] private CurrencyService CurrencyService { get; set; } = null!;
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private PosConfigurationService PosConfigService { get; set; } = null!;
    [Inject] private PosSetupService PosSetupService { get; set; } = null!;
    [Inject] private IUserPinClient UserPinClient { get; set; } = null!;
    [Inject] private IBusinessDayClient BusinessDayClient { get; set; } = null!;
    [Inject] private IShiftClient ShiftClient { get; set; } = null!;
    [Inject] private AuthService AuthService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    #region State

    /// <summary>
    /// Starts true so the first render shows a loading state before CheckPrerequisites runs. It is
    /// cleared in LoadStaffList's finally block or in the closed-business-day branch.
    /// </summary>
    private bool isLoadingStaff = true;
    /// <summary>
    /// Set around every server call. The Enter-key handlers check it so a pending request is not
    /// submitted a second time.
    /// </summary>
    private bool isProcessing;
    private bool isLoadingShifts;
    /// <summary>
    /// Gates the shift view. It becomes true after a successful PIN or password check, straight
    /// away for staff whose CanSelfClockIn is false, or after the other-login dialog succeeds.
    /// </summary>
    private bool pinVerified;
    private bool isLocked;
    /// <summary>
    /// Defaults to true and is recomputed in CheckPrerequisites. It ends up false when the lookup
    /// throws or returns no day with a non-empty Id.
    /// </summary>
    private bool businessDayOpen = true;
    /// <summary>
    /// Reset to 3 on each selection. After a failed check it takes the server's count.
    /// </summary>
    private int remainingAttempts = 3;
    private string? errorMessage;

    /// <summary>
    /// Shown until CurrencyService returns the configured symbol in OnInitializedAsync.
    /// </summary>
    private string currencySymbol = "$";
    private string? pin;
    private string? password;
    private string? shiftNotes;
    private bool showOtherLoginDialog;
    private string? otherLoginEmail;
    private string? otherLoginPassword;
    private string? otherLoginError;
    private DialogOptions otherLoginDialogOptions = new()
    {
        MaxWidth = MaxWidth.Small,
        FullWidth = true,
        CloseButton = true,
        CloseOnEscapeKey = true
    };

    // All staff list
    private List<ClockInStaffDto> staffList = new();

    /// <summary>
    /// While this is null the staff list is shown. It may also hold an entry built by
    /// HandleOtherLogin that is not in staffList.
    /// </summary>
    private ClockInStaffDto? selectedStaff;
    /// <summary>
    /// The selected person's Active or OnBreak shift. When it is null, clock-in is offered, and
    /// ClockOut, StartBreak and EndBreak return without doing anything.
    /// </summary>
    private ShiftDto? activeShift;
    /// <summary>
    /// Branch-wide Active and OnBreak shifts sorted by StartedAt, filled by LoadActiveShifts.
    /// </summary>
    private List<ShiftDto> activeShifts = new();

    // Current branch ID - set when checking prerequisites
    private Guid? branchId;

    #endregion

    #region Lifecycle

    /// <summary>
    /// The currency symbol is awaited before the prerequisite check, so the symbol is set before
    /// any staff data arrives.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Load currency symbol
        currencySymbol = await CurrencyService.GetCurrencySymbolAsync();

        await CheckPrerequisites();
    }

    /// <summary>
    /// Must run before any staff or shift loading, because every later server call depends on
    /// branchId.
    /// </summary>
    private async Task CheckPrerequisites()
    {
        isLoadingStaff = true;
        errorMessage = null;
        StateHasChanged();

        // The stored branch config takes priority. Its tuple's Item1 is used as the branch id.
        var branchConfig = await PosConfigService.GetBranchConfigAsync();
        if (branchConfig == null)
        {
            // Falls back to the branch id held by AuthService. A missing or unparseable value
            // means nothing can be loaded, so the page navigates to /pos-setup and stops here.
            var branchIdStr = AuthService.CurrentBranchId;
            if (string.IsNullOrEmpty(branchIdStr) || !Guid.TryParse(branchIdStr, out var parsedBranchId))
            {
                Navigation.NavigateTo("/pos-setup");
                return;
            }
            branchId = parsedBranchId;
        }
        else
        {
            branchId = branchConfig.Value.Item1;
        }

        try
        {
            var bizDayResult = await BusinessDayClient.GetOpenBusinessDayAsync(branchId.Value);
            // Example: a successful result whose Data.Id is Guid.Empty still counts as no open
            // business day.
            businessDayOpen = bizDayResult.IsSuccess && bizDayResult.Data != null && bizDayResult.Data.Id != Guid.Empty;
        }
        catch (Exception ex)
        {
            // A failed lookup is treated as a closed day, so no staff are loaded, and the
            // exception message is shown.
            errorMessage = $"Connection error: {ex.Message}";
            businessDayOpen = false;
        }

        if (businessDayOpen)
        {
            // Load staff list and active shifts in parallel
            await Task.WhenAll(
                LoadStaffList(),
                LoadActiveShifts()
            );
        }
        else
        {
            // No loader runs on this path, so the loading flag has to be cleared here.
            isLoadingStaff = false;
        }

        StateHasChanged();
    }

    /// <summary>
    /// On a failed result the previous staffList is kept and the first server error, or a default
    /// text, goes to errorMessage.
    /// </summary>
    private async Task LoadStaffList()
    {
        if (branchId == null)
            return;

        try
        {
            var result = await UserPinClient.GetClockInStaffAsync(branchId.Value);
            if (result.IsSuccess && result.Data != null)
            {
                staffList = result.Data;
            }
            else
            {
                errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to load staff list";
            }
        }
        catch (Exception ex)
        {
            errorMessage = $"Connection error: {ex.Message}";
        }
        finally
        {
            // Runs on success, failure or exception, so the loading indicator always ends.
            isLoadingStaff = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Uses the same GetByBranchAsync call as LoadUserActiveShift and keeps only Active and OnBreak
    /// shifts. A non-success result leaves the old list in place, and an exception empties it.
    /// </summary>
    private async Task LoadActiveShifts()
    {
        if (branchId == null)
            return;

        isLoadingShifts = true;
        try
        {
            var result = await ShiftClient.GetByBranchAsync(branchId.Value, null, null, true);
            if (result.IsSuccess && result.Data != null)
            {
                // Get shifts that are Active (0) or OnBreak (1)
                activeShifts = result.Data
                    .Where(s => s.Status == ShiftStatus.Active || s.Status == ShiftStatus.OnBreak)
                    .OrderBy(s => s.StartedAt)
                    .ToList();
            }
        }
        catch
        {
            // Silently fail - shifts are optional info
            activeShifts = new List<ShiftDto>();
        }
        // Reached on every path, because the catch above swallows all exceptions.
        isLoadingShifts = false;
        StateHasChanged();
    }

    #endregion

    #region Staff Selection

    /// <summary>
    /// Resets all per-person authentication and shift state so nothing from the previously selected
    /// person, such as a PIN, lockout or shift, carries over.
    /// </summary>
    private async Task SelectStaff(ClockInStaffDto staff)
    {
        selectedStaff = staff;
        pin = null;
        password = null;
        errorMessage = null;
        isLocked = false;
        remainingAttempts = 3;
        activeShift = null;

        // If caller clocks in without credentials, go directly to the shift view
        if (!staff.CanSelfClockIn)
        {
            // The credential step is skipped and the person's open shift is looked up directly.
            pinVerified = true;
            shiftNotes = null;
            StateHasChanged();
            // Load active shift if exists
            await LoadUserActiveShift();
        }
        else
        {
            // The person must enter a PIN or password first. VerifyAndShowShift handles that step.
            pinVerified = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Returns to the staff list. Unlike SelectStaff, it also clears shiftNotes and pinVerified on
    /// every path.
    /// </summary>
    private void ClearSelection()
    {
        selectedStaff = null;
        pin = null;
        password = null;
        errorMessage = null;
        isLocked = false;
        remainingAttempts = 3;
        pinVerified = false;
        activeShift = null;
        shiftNotes = null;
        StateHasChanged();
    }

    private void BackToStaffList()
    {
        ClearSelection();
    }

    /// <summary>
    /// Reloads staff and branch shifts only. The branch id and the business-day state from
    /// CheckPrerequisites are reused unchanged.
    /// </summary>
    private async Task RefreshAll()
    {
        isLoadingStaff = true;
        StateHasChanged();

        await Task.WhenAll(
            LoadStaffList(),
            LoadActiveShifts()
        );
    }

    #endregion

    #region Clock In/Out Actions

    /// <summary>
    /// Enter applies the same guards as the submit button, plus the processing and lock flags.
    /// </summary>
    private async Task HandleKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter" && CanSubmitAuth && !isProcessing && !isLocked)
        {
            await VerifyAndShowShift();
        }
    }

    /// <summary>
    /// Checks the PIN when selectedStaff.HasPin is true and the password otherwise. CanSubmitAuth
    /// has already ensured that the field used is not blank, which is what the null-forgiving
    /// operators rely on.
    /// </summary>
    private async Task VerifyAndShowShift()
    {
        if (!CanSubmitAuth || selectedStaff == null || branchId == null)
            return;

        isProcessing = true;
        errorMessage = null;
        StateHasChanged();

        try
        {
            // 1. Handle Authentication
            Result<ValidateUserPinResponse> valResult;
            if (selectedStaff.HasPin)
            {
                var request = new VerifyUserPinRequest
                {
                    UserId = selectedStaff.UserId,
                    Pin = pin!
                };
                valResult = await UserPinClient.VerifyPinAsync(request);
            }
            else
            {
                var request = new VerifyPasswordForClockInRequest
                {
                    UserId = selectedStaff.UserId,
                    Password = password!
                };
                valResult = await UserPinClient.VerifyPasswordForClockInAsync(request);
            }

            // Success needs both a successful result and IsValid. The entered credential is then
            // cleared before the shift lookup.
            if (valResult.IsSuccess && valResult.Data is { IsValid: true })
            {
                pinVerified = true;
                pin = null;
                password = null;
                await LoadUserActiveShift();
            }
            else if (valResult.Data is { IsLocked: true })
            {
                // A lock is read from Data even when the result is not a success. isLocked then
                // disables Enter submission.
                isLocked = true;
                errorMessage = "Account locked due to too many failed attempts.";
            }
            else
            {
                // Uses 2 when the server sends no count. Both fields are cleared so the next
                // attempt starts empty, and the message falls back to a PIN or password wording
                // based on HasPin.
                remainingAttempts = valResult.Data?.RemainingAttempts ?? 2;
                errorMessage = valResult.Data?.ErrorMessage
                    ?? (selectedStaff.HasPin ? "Invalid PIN. Please try again." : "Invalid password. Please try again.");
                pin = null;
                password = null;
            }
        }
        catch (Exception ex)
        {
            // An exception leaves the entered PIN or password in place so it can be retried.
            errorMessage = $"Connection error: {ex.Message}";
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Fetches all branch shifts and takes the first Active or OnBreak shift whose EmployeeId
    /// matches the selected user, or null if none matches. A non-success result leaves activeShift
    /// unchanged.
    /// </summary>
    private async Task LoadUserActiveShift()
    {
        if (selectedStaff == null || branchId == null)
            return;

        try
        {
            var result = await ShiftClient.GetByBranchAsync(branchId.Value, null, null, true);
            if (result.IsSuccess && result.Data != null)
            {
                activeShift = result.Data.FirstOrDefault(s => 
                    s.EmployeeId == selectedStaff.UserId && 
                    (s.Status == ShiftStatus.Active || s.Status == ShiftStatus.OnBreak));
            }
        }
        catch
        {
            // Silently fail - shift info is optional
            activeShift = null;
        }
        StateHasChanged();
    }

    /// <summary>
    /// Has two paths. Staff whose CanSelfClockIn is false are clocked in through
    /// ClockInOnBehalfAsync, and everyone else opens a shift with OpenShiftAsync. On success both
    /// paths store the returned shift, clear the notes and refresh the branch list.
    /// </summary>
    private async Task ClockIn()
    {
        if (selectedStaff == null || branchId == null)
            return;

        isProcessing = true;
        errorMessage = null;
        StateHasChanged();

        try
        {
            // Caller: open shift on behalf of the staff
            if (!selectedStaff.CanSelfClockIn)
            {
                var clockInRequest = new ClockInOnBehalfRequest
                {
                    BranchId = branchId.Value,
                    EmployeeId = selectedStaff.UserId,
                    Notes = shiftNotes
                };

                var clockInResult = await ShiftClient.ClockInOnBehalfAsync(clockInRequest);

                if (clockInResult.IsSuccess && clockInResult.Data != null)
                {
                    activeShift = clockInResult.Data;
                    Snackbar.Add($"{selectedStaff.FullName} clocked in - Shift #{clockInResult.Data.ShiftNumber}", Severity.Success);
                    shiftNotes = null;
                    await LoadActiveShifts();
                }
                else
                {
                    errorMessage = clockInResult.Errors?.FirstOrDefault() ?? "Failed to clock in on behalf";
                }

                // Returning inside try still runs the finally block, so isProcessing is reset on
                // the on-behalf path too.
                return;
            }

            var request = new CreateShiftDto
            {
                BranchId = branchId.Value,
                EmployeeId = selectedStaff.UserId,
                Notes = shiftNotes
            };

            var result = await ShiftClient.OpenShiftAsync(request);

            if (result.IsSuccess && result.Data != null)
            {
                activeShift = result.Data;
                Snackbar.Add($"{selectedStaff.FullName} clocked in - Shift #{result.Data.ShiftNumber}", Severity.Success);
                shiftNotes = null;
                await LoadActiveShifts();
            }
            else
            {
                errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to start shift";
            }
        }
        catch (Exception ex)
        {
            // Exceptions are reported through the snackbar, while server-side failures go to
            // errorMessage.
            Snackbar.Add($"Could not clock in: {ex.Message}", Severity.Error);
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Sends an empty CloseShiftDto. The on-behalf endpoint is used only when a selected person has
    /// CanSelfClockIn false, and every other case, including a null selectedStaff, goes to
    /// CloseShiftAsync.
    /// </summary>
    private async Task ClockOut()
    {
        if (activeShift == null)
            return;

        isProcessing = true;
        errorMessage = null;
        StateHasChanged();

        try
        {
            var request = new CloseShiftDto();

            Result<ShiftDto> result;
            if (selectedStaff != null && !selectedStaff.CanSelfClockIn)
            {
                result = await ShiftClient.ClockOutOnBehalfAsync(activeShift.Id, request);
            }
            else
            {
                result = await ShiftClient.CloseShiftAsync(activeShift.Id, request);
            }

            if (result.IsSuccess)
            {
                // The hours come from activeShift as it was held before closing, not from the
                // returned result.
                Snackbar.Add($"{selectedStaff?.FullName} clocked out. Hours: {FormatHours(activeShift.WorkedHours)}", Severity.Success);
                await LoadActiveShifts();
                // After the branch list is refreshed, the selection is cleared and the page
                // returns to the staff list.
                BackToStaffList();
            }
            else
            {
                errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to end shift";
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Could not clock out: {ex.Message}", Severity.Error);
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// The returned shift replaces activeShift, so the view shows the updated status without
    /// another lookup.
    /// </summary>
    private async Task StartBreak()
    {
        if (activeShift == null)
            return;

        isProcessing = true;
        errorMessage = null;
        StateHasChanged();

        try
        {
            var result = await ShiftClient.StartBreakAsync(activeShift.Id);

            if (result.IsSuccess && result.Data != null)
            {
                activeShift = result.Data;
                Snackbar.Add($"{selectedStaff?.FullName} started break", Severity.Info);
                await LoadActiveShifts();
            }
            else
            {
                errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to start break";
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Could not start the break: {ex.Message}", Severity.Error);
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Mirrors StartBreak. The shift returned by EndBreakAsync replaces activeShift, and the branch
    /// list is reloaded.
    /// </summary>
    private async Task EndBreak()
    {
        if (activeShift == null)
            return;

        isProcessing = true;
        errorMessage = null;
        StateHasChanged();

        try
        {
            var result = await ShiftClient.EndBreakAsync(activeShift.Id);

            if (result.IsSuccess && result.Data != null)
            {
                activeShift = result.Data;
                Snackbar.Add($"{selectedStaff?.FullName} ended break", Severity.Success);
                await LoadActiveShifts();
            }
            else
            {
                errorMessage = result.Errors?.FirstOrDefault() ?? "Failed to end break";
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add($"Could not end the break: {ex.Message}", Severity.Error);
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    #endregion

    #region Other Login

    /// <summary>
    /// Clears the email, password and error fields so entries from an earlier attempt are not shown
    /// when the dialog opens again.
    /// </summary>
    private void OpenOtherLoginDialog()
    {
        otherLoginEmail = null;
        otherLoginPassword = null;
        otherLoginError = null;
        showOtherLoginDialog = true;
    }

    private void CloseOtherLoginDialog()
    {
        showOtherLoginDialog = false;
        otherLoginEmail = null;
        otherLoginPassword = null;
        otherLoginError = null;
    }

    /// <summary>
    /// Enter submits only when both fields are filled and no request is running.
    /// </summary>
    private async Task HandleOtherLoginKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter" && CanSubmitOtherLogin && !isProcessing)
        {
            await HandleOtherLogin();
        }
    }

    /// <summary>
    /// Sends the email, password and branch id in one request. Success needs IsValid and a non-null
    /// UserId. On success it builds a ClockInStaffDto from the response, marks the person verified,
    /// closes the dialog and loads their open shift.
    /// </summary>
    private async Task HandleOtherLogin()
    {
        if (!CanSubmitOtherLogin || branchId == null)
            return;

        isProcessing = true;
        otherLoginError = null;
        StateHasChanged();

        try
        {
            var request = new ClockInWithCredentialsRequest
            {
                Email = otherLoginEmail!,
                Password = otherLoginPassword!,
                BranchId = branchId.Value
            };

            var result = await UserPinClient.ClockInWithCredentialsAsync(request);

            if (result.IsSuccess && result.Data is { IsValid: true, UserId: not null })
            {
                // Set as selected staff and go to shift view
                selectedStaff = new ClockInStaffDto
                {
                    UserId = result.Data.UserId.Value,
                    FullName = result.Data.UserName ?? "Unknown",
                    HasPin = false // They logged in with credentials, not PIN
                };
                // Skips the PIN step. The ClockIn and ClockOut endpoint choice then follows this
                // constructed entry's CanSelfClockIn, which is not set here.
                pinVerified = true;
                showOtherLoginDialog = false;

                // Load active shift if exists
                await LoadUserActiveShift();
            }
            else if (result.Data is { IsLocked: true })
            {
                // The dialog stays open and shows the lock message.
                otherLoginError = "Account locked due to too many failed attempts.";
            }
            else
            {
                // The message is picked in this order: the response's own ErrorMessage, then the
                // first result error, then a generic text.
                otherLoginError = result.Data?.ErrorMessage
                    ?? result.Errors?.FirstOrDefault()
                    ?? "Invalid email or password.";
            }
        }
        catch (Exception ex)
        {
            otherLoginError = $"Connection error: {ex.Message}";
        }
        finally
        {
            isProcessing = false;
            StateHasChanged();
        }
    }

    #endregion

    #region Computed Properties

    /// <summary>
    /// The PIN rule is a value that is not blank and at least four characters long. Example: "12"
    /// is false, "1234" is true, and "  12" is also true because the spaces count toward the
    /// length.
    /// </summary>
    private bool CanSubmit => !string.IsNullOrWhiteSpace(pin) && pin.Length >= 4;

    /// <summary>
    /// Applies the PIN rule when HasPin is true and otherwise only requires a non-blank password.
    /// It is always false while no one is selected.
    /// </summary>
    private bool CanSubmitAuth => selectedStaff != null &&
        (selectedStaff.HasPin ? (!string.IsNullOrWhiteSpace(pin) && pin.Length >= 4) : !string.IsNullOrWhiteSpace(password));

    /// <summary>
    /// Both the email and the password must be non-blank before the other-login request can be
    /// sent.
    /// </summary>
    private bool CanSubmitOtherLogin => !string.IsNullOrWhiteSpace(otherLoginEmail) &&
                                        !string.IsNullOrWhiteSpace(otherLoginPassword);

    private void GoToStartOfDay()
    {
        // Sends the user to the cashier start-of-day route.
        Navigation.NavigateTo("/cashier/start-day");
    }

    /// <summary>
    /// Gets the color for a shift status.
    /// </summary>
    private Color GetStatusColor(ShiftStatus status) => status switch
    {
        ShiftStatus.Active => Color.Success,
        ShiftStatus.OnBreak => Color.Warning,
        ShiftStatus.Closed => Color.Default,
        _ => Color.Default
    };

    /// <summary>
    /// Gets the avatar color based on shift status.
    /// </summary>
    private Color GetAvatarColor(ShiftStatus status) => status switch
    {
        ShiftStatus.Active => Color.Primary,
        ShiftStatus.OnBreak => Color.Warning,
        _ => Color.Default
    };

    /// <summary>
    /// Truncates both parts rather than rounding. Example: 7.75 gives h = 7 and m = (int)(0.75 *
    /// 60) = 45, so the result is "7h 45m". 1.999 gives "1h 59m".
    /// </summary>
    private string FormatHours(double hours)
    {
        var h = (int)hours;
        var m = (int)((hours - h) * 60);
        return $"{h}h {m}m";
    }

    #endregion
}
