using System;
using SQLite;

namespace WelbeRa.App.Shared.Models.Offline;

/// <summary>
/// A staff member's login, ready for offline sign-in. Failed PIN attempts
/// are counted here; once <see cref="MaxFailedAttempts"/> is reached the
/// profile is locked until the count is reset.
/// </summary>
[Table("OfflineStaffProfiles")]
public class OfflineStaffProfile
{
    /// <summary>The PIN attempts allowed before offline sign-in locks.</summary>
    public const int MaxFailedAttempts = 5;

    /// <summary>
    /// The user id is the key, so saving the profile again for the same user overwrites the row,
    /// including FailedAttempts.
    /// </summary>
    [PrimaryKey]
    public string UserId { get; set; } = string.Empty;

    /// <summary>
    /// This must hold the result of NormalizeUsername, or case-insensitive lookups will miss the
    /// row.
    /// </summary>
    [Indexed]
    public string NormalizedUsername { get; set; } = string.Empty;

    [Indexed]
    public string? NormalizedEmail { get; set; }

    public string DisplayName { get; set; } = string.Empty;

    public Guid BranchId { get; set; }

    /// <summary>
    /// The refresh token's expiry. Once this passes, the profile has expired
    /// (see <see cref="HasExpired"/>).
    /// </summary>
    public DateTime RefreshTokenExpiresAt { get; set; }

    public DateTime LastOnlineSignInAt { get; set; }

    /// <summary>
    /// Only RecordFailedAttempt and ResetFailedAttempts change this. Once it reaches
    /// MaxFailedAttempts, IsLocked stays true until a reset.
    /// </summary>
    public int FailedAttempts { get; set; }

    /// <summary>The protected refresh-token payload.</summary>
    public string ProtectedPayload { get; set; } = string.Empty;

    /// <summary>
    /// Marked Ignore because the value is computed, so SQLite stores no column for it.
    /// </summary>
    [Ignore]
    public bool IsLocked => FailedAttempts >= MaxFailedAttempts;

    /// <summary>
    /// Clamped at 0 so the count never goes negative past the limit. For example, FailedAttempts =
    /// 7 gives 0, not -2.
    /// </summary>
    [Ignore]
    public int AttemptsLeft => Math.Max(0, MaxFailedAttempts - FailedAttempts);

    /// <summary>
    /// The comparison is inclusive, so the profile counts as expired at the exact expiry instant.
    /// Callers must pass UTC.
    /// </summary>
    public bool HasExpired(DateTime utcNow) => utcNow >= RefreshTokenExpiresAt;

    public void RecordFailedAttempt() => FailedAttempts++;

    public void ResetFailedAttempts() => FailedAttempts = 0;

    /// <summary>
    /// Usernames are compared case-insensitively, so the normalization is
    /// pinned here once rather than left to each caller.
    /// </summary>
    public static string NormalizeUsername(string username) =>
        username.Trim().ToUpperInvariant();

    /// <summary>
    /// A blank or whitespace-only email becomes null, so profiles without an email never match each
    /// other on an empty value.
    /// </summary>
    public static string? NormalizeEmail(string? email) =>
        string.IsNullOrWhiteSpace(email) ? null : email.Trim().ToUpperInvariant();
}
