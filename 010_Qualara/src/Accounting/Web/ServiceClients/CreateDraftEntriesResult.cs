/*
 * Result holding a list of draft entry ids, which starts empty.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateDraftEntriesResult
    {
        public IList<int> DraftEntryIds { get; set; }

        public CreateDraftEntriesResult()
        {
            DraftEntryIds = new List<int>();
        }
    }
}
