/*
 * Requests the attachments of one account, identified by its required id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountAttachmentsRequest : IRequest, IPolymorphicModel
{
    public required int AccountId { get; set; }
}
