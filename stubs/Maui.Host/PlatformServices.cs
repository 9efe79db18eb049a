// Stand-in for the MAUI platform layer (Windows): the Essentials services this app uses
// (FileSystem, Preferences, SecureStorage, TextToSpeech, DeviceInfo) backed by plain files,
// and a dispatcher for MAUI controls. Installed through Essentials' own SetCurrent/SetDefault
// hooks, which are internal in the plain net10.0 build, so they are reached by reflection here.
using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace WelbeRa.Stubs.MauiHost;

/// <summary>Installs the file-backed platform services before the app starts.</summary>
public static class PlatformServices
{
    public static void Install(string appDataDir, ILoggerFactory loggers)
    {
        Directory.CreateDirectory(appDataDir);
        SetHook(typeof(FileSystem), "SetCurrent", new HostFileSystem(appDataDir));
        SetHook(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(appDataDir, "preferences.json")));
        SetHook(typeof(SecureStorage), "SetDefault", new FileSecureStorage(Path.Combine(appDataDir, "securestorage.json")));
        SetHook(typeof(TextToSpeech), "SetDefault", new LoggingTextToSpeech(loggers.CreateLogger("TextToSpeech")));
        SetHook(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        DispatcherProvider.SetCurrent(new HostDispatcherProvider());
    }

    private static void SetHook(Type type, string method, object implementation) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!
            .Invoke(null, [implementation]);
}

sealed class HostFileSystem(string appData) : IFileSystem
{
    public string CacheDirectory { get; } = Directory.CreateDirectory(Path.Combine(appData, "cache")).FullName;
    public string AppDataDirectory { get; } = Path.GetFullPath(appData);
    public Task<Stream> OpenAppPackageFileAsync(string filename) =>
        Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) =>
        Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

/// <summary>A JSON file of key/value pairs, one dictionary per shared name.</summary>
class JsonStore(string path)
{
    private readonly object _gate = new();
    private Dictionary<string, Dictionary<string, string>>? _data;

    private Dictionary<string, string> Map(string? shared)
    {
        _data ??= File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path)) ?? new()
            : new();
        var name = shared ?? string.Empty;
        if (!_data.TryGetValue(name, out var map)) _data[name] = map = new();
        return map;
    }

    private void Save() => File.WriteAllText(path, JsonSerializer.Serialize(_data));

    public string? Get(string key, string? shared) { lock (_gate) return Map(shared).GetValueOrDefault(key); }
    public void Set(string key, string? value, string? shared)
    {
        lock (_gate)
        {
            if (value is null) Map(shared).Remove(key); else Map(shared)[key] = value;
            Save();
        }
    }
    public void Clear(string? shared) { lock (_gate) { Map(shared).Clear(); Save(); } }
}

sealed class FilePreferences(string path) : IPreferences
{
    private readonly JsonStore _store = new(path);
    public bool ContainsKey(string key, string? sharedName = null) => _store.Get(key, sharedName) is not null;
    public void Remove(string key, string? sharedName = null) => _store.Set(key, null, sharedName);
    public void Clear(string? sharedName = null) => _store.Clear(sharedName);
    public void Set<T>(string key, T value, string? sharedName = null) =>
        _store.Set(key, value is null ? null : JsonSerializer.Serialize(value), sharedName);
    public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
        _store.Get(key, sharedName) is { } json ? JsonSerializer.Deserialize<T>(json)! : defaultValue;
}

sealed class FileSecureStorage(string path) : ISecureStorage
{
    private readonly JsonStore _store = new(path);
    public Task<string?> GetAsync(string key) => Task.FromResult(_store.Get(key, null));
    public Task SetAsync(string key, string value) { _store.Set(key, value, null); return Task.CompletedTask; }
    public bool Remove(string key) { var had = _store.Get(key, null) is not null; _store.Set(key, null, null); return had; }
    public void RemoveAll() => _store.Clear(null);
}

sealed class LoggingTextToSpeech(ILogger logger) : ITextToSpeech
{
    public Task<IEnumerable<Locale>> GetLocalesAsync() => Task.FromResult(Enumerable.Empty<Locale>());
    public Task SpeakAsync(string text, SpeechOptions? options = null, CancellationToken cancelToken = default)
    {
        logger.LogInformation("Speaking: {Text}", text);
        return Task.CompletedTask;
    }
}

sealed class HostDeviceInfo : IDeviceInfo
{
    public string Model => Environment.MachineName;
    public string Manufacturer => "stand-in";
    public string Name => Environment.MachineName;
    public string VersionString => Environment.OSVersion.VersionString;
    public Version Version => Environment.OSVersion.Version;
    public DevicePlatform Platform => DevicePlatform.WinUI;
    public DeviceIdiom Idiom => DeviceIdiom.Desktop;
    public DeviceType DeviceType => DeviceType.Physical;
}

sealed class HostDispatcherProvider : IDispatcherProvider
{
    private readonly HostDispatcher _dispatcher = new();
    public IDispatcher? GetForCurrentThread() => _dispatcher;
}

/// <summary>Runs dispatched work on the thread pool, in order.</summary>
sealed class HostDispatcher : IDispatcher
{
    private Task _tail = Task.CompletedTask;
    private readonly object _gate = new();
    public bool IsDispatchRequired => false;
    public bool Dispatch(Action action) { lock (_gate) _tail = _tail.ContinueWith(_ => action()); return true; }
    public bool DispatchDelayed(TimeSpan delay, Action action) { _ = Task.Delay(delay).ContinueWith(_ => Dispatch(action)); return true; }
    public IDispatcherTimer CreateTimer() => new HostTimer(this);

    sealed class HostTimer(HostDispatcher dispatcher) : IDispatcherTimer
    {
        private Timer? _timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer is not null;
        public event EventHandler? Tick;
        public void Start() => _timer ??= new Timer(_ =>
        {
            if (!IsRepeating) Stop();
            dispatcher.Dispatch(() => Tick?.Invoke(this, EventArgs.Empty));
        }, null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        public void Stop() { _timer?.Dispose(); _timer = null; }
    }
}
