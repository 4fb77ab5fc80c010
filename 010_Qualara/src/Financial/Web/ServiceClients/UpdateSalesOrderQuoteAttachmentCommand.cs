/*
 * Has no result contract. The caller must set both the entity id and the update list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateSalesOrderQuoteAttachmentCommand
    : ICommand,
      IRequest,
      IPolymorphicModel
{
    public required int EntityId { get; set; }
    public required IList<IModelUpdateContract<SalesOrderQuoteAttachment>> ModelUpdates { get; set; }
}
