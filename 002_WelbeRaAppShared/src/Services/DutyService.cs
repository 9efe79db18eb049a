using Microsoft.Extensions.Logging;
using WelbeRa.Sdk;

namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Holds the current user's duties, loaded from the server by <see cref="LoadDutiesAsync"/>, and raises <see cref="OnDutiesChanged"/> whenever they change.
/// </summary>
public class DutyService
{
    private readonly IApiClient _apiClient;
    private readonly ILogger<DutyService> _logger;
    /// <summary>
    /// Duty codes match case-sensitively, so "Orders.View" and "orders.view" are different duties.
    /// </summary>
    private HashSet<string> _duties = new(StringComparer.Ordinal);

    public DutyService(IApiClient apiClient, ILogger<DutyService> logger)
    {
        _apiClient = apiClient;
        _logger = logger;
    }

    /// <summary>
    /// True once duties have been loaded or set. Distinguishes "user has no duties" from "duties not loaded yet" — both leave <see cref="Duties"/> empty.
    /// </summary>
    public bool IsLoaded { get; private set; }

    /// <summary>
    /// Raised after the duty set is loaded, set or cleared.
    /// </summary>
    public event Action? OnDutiesChanged;

    public IReadOnlyCollection<string> Duties => _duties;

    public bool HasDuty(string dutyCode) => _duties.Contains(dutyCode);

    /// <summary>
    /// With no codes passed, HasAnyDuty returns false and HasAllDuties returns true.
    /// </summary>
    public bool HasAnyDuty(params string[] dutyCodes) => dutyCodes.Any(_duties.Contains);

    public bool HasAllDuties(params string[] dutyCodes) => dutyCodes.All(_duties.Contains);

    public async Task<bool> LoadDutiesAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            var duties = await _apiClient.GetAsync<List<string>>("api/identity/duties/my", cancellationToken: cancellationToken);
            // A null response becomes an empty set that still counts as loaded.
            _duties = duties?.ToHashSet(StringComparer.Ordinal) ?? new(StringComparer.Ordinal);
            IsLoaded = true;
            OnDutiesChanged?.Invoke();
            _logger.LogInformation("Loaded {Count} duties for the current user", _duties.Count);
            return true;
        }
        catch (Exception ex)
        {
            // On failure the earlier duties and IsLoaded stay unchanged and no event is raised.
            _logger.LogError(ex, "Failed to load duties");
            return false;
        }
    }

    /// <summary>Sets the duties directly, without a server round trip.</summary>
    public void SetDuties(IEnumerable<string> duties)
    {
        _duties = duties.ToHashSet(StringComparer.Ordinal);
        IsLoaded = true;
        OnDutiesChanged?.Invoke();
    }

    public void Clear()
    {
        // A fresh set replaces the old one instead of clearing it, so a collection already handed
        // out through Duties keeps its contents.
        _duties = new(StringComparer.Ordinal);
        IsLoaded = false;
        OnDutiesChanged?.Invoke();
    }
}
