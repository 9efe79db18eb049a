using Microsoft.Extensions.Logging;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Tells whether the API can be reached, by probing <c>{apiBaseUrl}/api/health</c> on a timer
/// and whenever asked. The API counts as reachable until a probe says otherwise.
/// </summary>
public sealed class ConnectivityService
{
    /// <summary>How often the background probe runs.</summary>
    public static readonly TimeSpan Interval = TimeSpan.FromSeconds(15);

    private readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(5) };
    private readonly string _healthUrl;
    private readonly ILogger<ConnectivityService> _logger;
    private Task? _loop;

    public ConnectivityService(string apiBaseUrl, ILogger<ConnectivityService> logger)
    {
        _healthUrl = $"{apiBaseUrl.TrimEnd('/')}/api/health";
        _logger = logger;
    }

    /// <summary>True while the last probe reached the API.</summary>
    public bool IsApiReachable { get; private set; } = true;

    /// <summary>When the API was first found unreachable (UTC); null while it is reachable.</summary>
    public DateTime? OfflineSince { get; private set; }

    /// <summary>Raised when <see cref="IsApiReachable"/> changes.</summary>
    public event Action? StatusChanged;

    /// <summary>Starts probing: once now, then every <see cref="Interval"/>. A second call does nothing.</summary>
    public void Start()
    {
        if (_loop != null) return;
        _loop = Task.Run(RunAsync);
    }

    /// <summary>Probes the API now and updates the status.</summary>
    public async Task CheckNowAsync()
    {
        bool reachable;
        try
        {
            using var response = await _http.GetAsync(_healthUrl);
            reachable = response.IsSuccessStatusCode;
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
        {
            _logger.LogDebug(ex, "API health probe failed");
            reachable = false;
        }

        if (reachable == IsApiReachable) return;

        OfflineSince = reachable ? null : DateTime.UtcNow;
        IsApiReachable = reachable;
        _logger.LogInformation("API is now {State}", reachable ? "reachable" : "unreachable");
        StatusChanged?.Invoke();
    }

    /// <summary>The probe loop; it runs for the life of the app.</summary>
    private async Task RunAsync()
    {
        using var timer = new PeriodicTimer(Interval);
        do
        {
            await CheckNowAsync();
        }
        while (await timer.WaitForNextTickAsync());
    }
}
