namespace WelbeRa.Shared.Authentication;

// The sign-in name rule: accept email OR username case-insensitively.
// A username match wins; an email wins only when exactly one account
// matches the email and none matches the username; otherwise nothing matches.
public static class SignInName
{
    public static T? Pick<T>(IEnumerable<T> candidates, string typed,
        Func<T, string?> userName, Func<T, string?> email) where T : class
    {
        // Materialised once because the candidates are scanned twice below.
        var list = candidates.ToList();

        var userNameMatch = list.FirstOrDefault(c =>
            string.Equals(userName(c), typed, StringComparison.OrdinalIgnoreCase));
        // A username match returns at once, even if another account has the same text as its
        // email.
        if (userNameMatch != null)
            return userNameMatch;

        var emailMatches = list
            .Where(c => string.Equals(email(c), typed, StringComparison.OrdinalIgnoreCase))
            .ToList();

        // Two or more accounts sharing this email make the name ambiguous, so nothing is picked.
        return emailMatches.Count == 1 ? emailMatches[0] : null;
    }
}
