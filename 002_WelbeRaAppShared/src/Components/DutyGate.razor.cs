using Microsoft.AspNetCore.Components;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.App.Shared.Components;

/// <summary>
/// Duty-based access gate component. Conditionally renders content based on user's duty role.
/// </summary>
public partial class DutyGate : IDisposable
{
    /// <summary>
    /// The duty role required to see the content (single duty check).
    /// </summary>
    [Parameter]
    public string Duty { get; set; } = default!;

    /// <summary>
    /// Alternative: Multiple duties - any of the listed duties grants access.
    /// </summary>
    [Parameter]
    public string[] AnyDuty { get; set; } = default!;

    /// <summary>Content rendered when the user has the required duty.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>Override the default access-denied message.</summary>
    [Parameter]
    public string? AccessDeniedMessage { get; set; }

    /// <summary>When true, automatically redirects to <see cref="FallbackUrl"/> on denial.</summary>
    [Parameter]
    public bool RedirectOnDenied { get; set; } = false;

    /// <summary>URL to redirect to when <see cref="RedirectOnDenied"/> is true. Defaults to "/dashboard".</summary>
    [Parameter]
    public string FallbackUrl { get; set; } = "/dashboard";

    [Inject] private NavigationManager NavigationManager { get; set; } = default!;
    [Inject] private DutyService DutyService { get; set; } = default!;

    private bool hasAccess = false;
    private bool isLoading = true;

    protected override void OnInitialized()
    {
        DutyService.OnDutiesChanged += HandleDutiesChanged;
        CheckAccess();
    }

    protected override void OnParametersSet()
    {
        CheckAccess();
    }

    /// <summary>
    /// Runs on init, on every parameter change and on each duty change, so access always reflects
    /// the latest duties and parameters.
    /// </summary>
    private void CheckAccess()
    {
        isLoading = !DutyService.IsLoaded;

        // Until duties load, nothing renders: hasAccess is false and the markup hides the denial
        // panel while isLoading is true.
        if (isLoading)
        {
            hasAccess = false;
            return;
        }

        bool access;

        // A non-empty Duty takes precedence; AnyDuty is consulted only when Duty is null or empty.
        if (!string.IsNullOrEmpty(Duty))
        {
            access = DutyService.HasDuty(Duty);
        }
        else if (AnyDuty != null && AnyDuty.Length > 0)
        {
            access = DutyService.HasAnyDuty(AnyDuty);
        }
        else
        {
            // With neither Duty nor a non-empty AnyDuty set, the gate grants access.
            access = true;
        }
        if (!access && RedirectOnDenied)
        {
            hasAccess = false;
            NavigationManager.NavigateTo(FallbackUrl);
            // hasAccess is cleared before the redirect, so content granted by an earlier check
            // is no longer shown.
            return;
        }

        hasAccess = access;
    }

    private void HandleDutiesChanged()
    {
        CheckAccess();
        // The duty event may fire off the renderer's thread, so the re-render is marshalled
        // through InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    private void GoBack() => NavigationManager.NavigateTo(FallbackUrl);

    public void Dispose()
    {
        // Unsubscribing stops the shared DutyService from keeping this component alive and calling
        // it after disposal.
        DutyService.OnDutiesChanged -= HandleDutiesChanged;
    }
}
