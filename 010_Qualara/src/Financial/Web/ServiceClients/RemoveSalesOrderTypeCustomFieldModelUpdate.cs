/*
 * Carries a required predefined field kind as an update against a SalesOrderType model.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RemoveSalesOrderTypeCustomFieldModelUpdate : IModelUpdateContract<SalesOrderType>
{
    public required SalesOrderPredefinedFieldKind FieldKind { get; set; }
}
