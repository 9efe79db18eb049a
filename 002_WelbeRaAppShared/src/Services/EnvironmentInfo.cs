namespace WelbeRa.App.Shared.Services;

/// <summary>
/// Resolves which environment the PMS app is configured to talk to, based on its API base URL.
/// </summary>
public class EnvironmentInfo
{
    public string ApiBaseUrl { get; }
    public AppEnvironment Environment { get; }

    /// <summary>Short label for the ribbon, e.g. "TEST", "LOCAL", "PROD".</summary>
    public string Label { get; }

    /// <summary>Hex color for the ribbon.</summary>
    public string Color { get; }

    /// <summary>True for anything that isn't Production — controls whether the ribbon shows.</summary>
    public bool ShowRibbon { get; }

    public bool IsProduction => Environment == AppEnvironment.Production;

    public EnvironmentInfo(string apiBaseUrl)
    {
        ApiBaseUrl = apiBaseUrl ?? string.Empty;
        Environment = Resolve(ApiBaseUrl);
        (Label, Color, ShowRibbon) = Environment switch
        {
            AppEnvironment.Local => ("LOCAL", "#16a34a", true),
            AppEnvironment.Test => ("TEST", "#f59e0b", true),
            AppEnvironment.Staging => ("STAGING", "#0ea5e9", true),
            AppEnvironment.Production => ("PROD", "#dc2626", false),
            _ => ("?", "#64748b", true)
        };
    }

    private static AppEnvironment Resolve(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
            return AppEnvironment.Unknown;

        // Matching is by substring anywhere in the lowercased URL, including the path and query.
        var u = url.ToLowerInvariant();

        if (u.Contains("localhost") || u.Contains("127.0.0.1") || u.Contains("10.0.2.2"))
            return AppEnvironment.Local;

        // Match -test / test- / .test. only — a bare "test" would false-positive on hosts containing e.g. "attest".
        if (u.Contains("-test") || u.Contains("test-") || u.Contains(".test."))
            return AppEnvironment.Test;

        // Checks run in order, so a URL matching both local and test labels resolves as Local.
        if (u.Contains("-staging") || u.Contains("staging-") || u.Contains(".staging."))
            return AppEnvironment.Staging;

        // Azure-hosted production URLs
        if (u.Contains("azurewebsites.net") || u.Contains("welberas"))
            return AppEnvironment.Production;

        return AppEnvironment.Unknown;
    }
}
