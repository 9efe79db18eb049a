/*
 * Loads governorates and their areas from the API, maps them into the public records and keeps the
 * first non-null result for the instance's lifetime.
 */
using WelbeRa.Sdk;

namespace WelbeRa.App.Shared.Services;

public record AreaItem(Guid Id, string Name);

public record GovernorateAreas(string Governorate, List<AreaItem> Areas);

public class AreaService
{
    private readonly IApiClient _apiClient;
    private List<GovernorateAreas>? _cachedAreas;

    public AreaService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }

    public async Task<List<GovernorateAreas>> GetAreasAsync(string countryCode = "KW")
    {
        // The cache ignores countryCode, so later calls return the first loaded list whatever code
        // they pass.
        if (_cachedAreas != null)
            return _cachedAreas;

        var raw = await _apiClient.GetAsync<List<GovernorateAreasRaw>>($"api/areas?countryCode={countryCode}");
        // A null response is not cached, so the next call requests again.
        if (raw == null) return [];

        _cachedAreas = raw.Select(g => new GovernorateAreas(
            g.Governorate,
            g.Areas.Select(a => new AreaItem(a.Id, a.Name)).ToList()
        )).ToList();

        return _cachedAreas;
    }

    private record GovernorateAreasRaw(string Governorate, List<AreaRaw> Areas);
    private record AreaRaw(Guid Id, string Name);
}
