/*
 * Has no result contract. It carries an entity id and a required update list, which has no
 * default.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateSalesOrderProductRuleCommand
    : ICommand,
      IRequest,
      IPolymorphicModel
{
    public required int EntityId { get; set; }
    public required IList<IModelUpdateContract<SalesOrderProductRule>> ModelUpdates { get; set; }
}
