/*
 * Caches the currency symbol and code fetched from PosConfigurationService, so repeated lookups
 * skip the call, and formats amounts with the cached symbol. The async getters fill the cache. The
 * synchronous properties only report what is already cached and stay null until a getter or
 * SetCached method has run.
 */
namespace WelbeRa.App.Shared.Services;

public class CurrencyService
{
    private readonly PosConfigurationService _posConfigService;
    private string? _cachedCurrencySymbol;
    private string? _cachedCurrencyCode;

    public CurrencyService(PosConfigurationService posConfigService)
    {
        _posConfigService = posConfigService;
    }

    public async Task<string> GetCurrencySymbolAsync(bool forceRefresh = false)
    {
        // An empty cached string counts as missing, so an empty result is fetched again on every
        // call.
        if (!forceRefresh && !string.IsNullOrEmpty(_cachedCurrencySymbol))
        {
            return _cachedCurrencySymbol;
        }

        _cachedCurrencySymbol = await _posConfigService.GetCurrencySymbolAsync();
        return _cachedCurrencySymbol;
    }

    public async Task<string> GetCurrencyCodeAsync(bool forceRefresh = false)
    {
        if (!forceRefresh && !string.IsNullOrEmpty(_cachedCurrencyCode))
        {
            return _cachedCurrencyCode;
        }

        _cachedCurrencyCode = await _posConfigService.GetCurrencyCodeAsync();
        return _cachedCurrencyCode;
    }

    public async Task<string> FormatAmountAsync(decimal amount, int decimals = 2)
    {
        var symbol = await GetCurrencySymbolAsync();
        // F formatting rounds to the given number of decimals and uses the current culture's
        // separator, e.g. 12.5 with a symbol of $ gives $12.50.
        return symbol != null ? $"{symbol}{amount.ToString($"F{decimals}")}" : amount.ToString($"F{decimals}");
    }

    public string? CurrencySymbol => _cachedCurrencySymbol;
    public string? CurrencyCode => _cachedCurrencyCode;

    public void ClearCache()
    {
        _cachedCurrencySymbol = null;
        _cachedCurrencyCode = null;
    }

    public void SetCachedSymbol(string symbol)
    {
        _cachedCurrencySymbol = symbol;
    }

    public void SetCachedCode(string code)
    {
        _cachedCurrencyCode = code;
    }
}
