/*
 * Pairs a draft with the number of entries it holds.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DraftInfo
{
    public Draft Draft { get; set; }
    public  int DraftEntriesCount { get; set; }
}
