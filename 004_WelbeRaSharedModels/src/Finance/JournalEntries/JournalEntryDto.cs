namespace WelbeRa.Shared.Models.Finance.JournalEntries;

/// <summary>
/// A journal entry as the API returns it.
/// </summary>
public class JournalEntryDto
{
}
