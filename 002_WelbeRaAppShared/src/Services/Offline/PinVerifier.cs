using System.Security.Cryptography;
using System.Text;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// Verifies an employee PIN against a stored PBKDF2 value, without the network.
///
/// Format: hash = PBKDF2-SHA256(32 bytes, 16-byte random salt, stored iteration count);
/// hash and salt stored Base64.
/// </summary>
public static class PinVerifier
{
    /// <summary>Default iteration count. Stored per value, so this can rise without a break.</summary>
    public const int DefaultIterations = 100_000;

    private const int SaltBytes = 16;
    private const int HashBytes = 32;

    /// <summary>Creates the values stored locally for a PIN: a fresh salt, the hash, and the iterations used.</summary>
    public static PinCheckValue Create(string pin, int iterations = DefaultIterations)
    {
        ArgumentException.ThrowIfNullOrEmpty(pin);
        // Requires at least one iteration, which matches Verify rejecting any count below 1.
        ArgumentOutOfRangeException.ThrowIfLessThan(iterations, 1);

        var salt = RandomNumberGenerator.GetBytes(SaltBytes);
        var hash = Derive(pin, salt, iterations);

        return new PinCheckValue(
            Convert.ToBase64String(salt),
            Convert.ToBase64String(hash),
            iterations);
    }

    /// <summary>
    /// True when <paramref name="pin"/> matches. Uses the iteration count recorded with the
    /// value rather than <see cref="DefaultIterations"/>, so a value stored before the count
    /// was raised still verifies.
    /// </summary>
    public static bool Verify(string pin, PinCheckValue checkValue)
    {
        // Bad input returns false rather than throwing, so a damaged stored value simply fails the
        // check.
        if (string.IsNullOrEmpty(pin) || checkValue.Iterations < 1)
            return false;

        byte[] salt, expected;
        try
        {
            salt = Convert.FromBase64String(checkValue.Salt);
            expected = Convert.FromBase64String(checkValue.Hash);
        }
        catch (FormatException)
        {
            // Base64 that does not decode is treated as a mismatch.
            return false;
        }

        var actual = Derive(pin, salt, checkValue.Iterations);
        // Returns false when the lengths differ, so a stored hash other than 32 bytes never
        // matches; the time taken does not depend on where the bytes differ.
        return CryptographicOperations.FixedTimeEquals(actual, expected);
    }

    /// <summary>
    /// The PIN is encoded as UTF-8 in both Create and Verify, so the same PIN always gives the same
    /// bytes.
    /// </summary>
    private static byte[] Derive(string pin, byte[] salt, int iterations)
        => Rfc2898DeriveBytes.Pbkdf2(
            Encoding.UTF8.GetBytes(pin), salt, iterations, HashAlgorithmName.SHA256, HashBytes);

    /// <summary>
    /// The values stored for a PIN. Three fields rather than one packed string, so
    /// nothing has to parse them apart and the iterations can rise without
    /// invalidating what is already stored.
    /// </summary>
    public sealed record PinCheckValue(string Salt, string Hash, int Iterations);
}
