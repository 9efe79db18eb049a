namespace WelbeRa.Shared.Models.Finance.JournalEntries;

/// <summary>
/// Input for creating a journal entry.
/// </summary>
public class CreateJournalEntryRequest
{
}
