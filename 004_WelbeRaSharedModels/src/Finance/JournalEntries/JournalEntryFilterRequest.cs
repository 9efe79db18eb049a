namespace WelbeRa.Shared.Models.Finance.JournalEntries;

/// <summary>
/// Paging and filter options for listing journal entry records.
/// </summary>
public class JournalEntryFilterRequest
{
}
