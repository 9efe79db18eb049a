namespace WelbeRa.Shared.Models.Finance.JournalEntries;

/// <summary>
/// Short form of a journal entry, for lists.
/// </summary>
public class JournalEntrySummaryDto
{
}
