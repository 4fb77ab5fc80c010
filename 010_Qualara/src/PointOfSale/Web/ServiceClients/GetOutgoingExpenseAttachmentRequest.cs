using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a OutgoingExpenseAttachment.
public class GetOutgoingExpenseAttachmentRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id of the attachment to return.
    /// </summary>
    public required int Id { get; set; }
    /* DO NOT add ToString! */
}
