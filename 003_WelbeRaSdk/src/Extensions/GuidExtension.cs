/*
 * True only for a nullable Guid that has a value other than Guid.Empty.
 */
namespace WelbeRa.Sdk.Extensions;

public static class GuidExtension
{
    public static bool IsNotNullOrEmpty(this Guid? id)
        => id.HasValue && id.Value != Guid.Empty;
}
