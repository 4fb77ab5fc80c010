/*
 * Lists the entries of the label draft identified by the required LabelDraftId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetLabelDraftEntriesRequest : IRequest
    {
        public required int LabelDraftId { get; set; }
    }
}
