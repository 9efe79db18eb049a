using System.Security.Claims;

namespace WelbeRa.Shared.Authentication;

/// <summary>
/// Data transfer object for claims to ensure safe serialization across service boundaries.
/// </summary>
public class ClaimDto
{
    /// <summary>
    /// Type and Value default to empty strings so that a deserialized DTO missing either field
    /// still produces a Claim, because the Claim constructor rejects null arguments.
    /// </summary>
    public string Type { get; set; } = string.Empty;
    
    /// <summary>
    /// Value is always a string, and ToClaim does not set a value type, so the claim uses the
    /// default string value type.
    /// </summary>
    public string Value { get; set; } = string.Empty;

    /// <summary>
    /// Converts a ClaimDto to a System.Security.Claims.Claim.
    /// </summary>
    public Claim ToClaim() => new(Type, Value);

    /// <summary>
    /// Converts a list of ClaimDto to a list of System.Security.Claims.Claim.
    /// </summary>
    public static List<Claim> ToClaimList(List<ClaimDto>? claimDtos)
        => claimDtos?.Select(c => c.ToClaim()).ToList() ?? new();
}
