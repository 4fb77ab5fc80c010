namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Container for entries that should be included in a reminder run.
/// Due to the methods used, they should have one part (but not two parts!).
/// </summary>
public class DueEntriesReference
{
    /// <summary>
    /// List of entry ids to include in the reminder run.
    /// </summary>
    public required IList<int> EntryIds { get; set; }
}
