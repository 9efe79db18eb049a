/*
 * Scopes storage keys and file names by environment. Production and Staging share unprefixed
 * names; any other environment uses its lowercased name and a colon, so a "qa:" prefix yields file
 * suffix "-qa".
 */
using WelbeRa.App.Shared.Services;

namespace WelbeRa.App.Services;

public static class StorageScope
{
    public static string Prefix { get; private set; } = string.Empty;

    public static void Configure(AppEnvironment environment)
    {
        Prefix = environment is AppEnvironment.Production or AppEnvironment.Staging
            ? string.Empty
            : $"{environment.ToString().ToLowerInvariant()}:";
    }

    public static string Key(string key) => $"{Prefix}{key}";

    public static string FileSuffix => Prefix.Length == 0 ? string.Empty : $"-{Prefix.TrimEnd(':')}";
}
