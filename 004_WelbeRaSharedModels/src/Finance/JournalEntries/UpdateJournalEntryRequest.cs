namespace WelbeRa.Shared.Models.Finance.JournalEntries;

/// <summary>
/// Changes to an existing journal entry.
/// </summary>
public class UpdateJournalEntryRequest
{
}
