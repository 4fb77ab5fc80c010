/*
 * Carries the required EavFieldId integer as an update contract for the SalesOrderType model.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RemoveSalesOrderTypeEavFieldModelUpdate : IModelUpdateContract<SalesOrderType>
{
    public required int EavFieldId { get; set; }
}
