namespace WelbeRa.Shared.Models.Finance.JournalEntries;

/// <summary>
/// Input for voiding a journal entry.
/// </summary>
public class VoidJournalEntryRequest
{
}
