namespace WelbeRa.Shared.Models.Finance.JournalEntries;

/// <summary>
/// Input for reversing a posted journal entry.
/// </summary>
public class ReverseJournalEntryRequest
{
}
