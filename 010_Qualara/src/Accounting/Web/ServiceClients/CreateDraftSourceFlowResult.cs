/*
 * Result giving DraftFlowId and a read-only list, AppendixDaftIds.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateDraftSourceFlowResult
    {
        public IReadOnlyList<int> AppendixDaftIds { get; set; }
        public int DraftFlowId { get; set; }
    }
}
