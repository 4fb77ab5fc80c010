/*
 * Request keyed by a sales order type, an EAV field id and a boolean value; all three are required
 * members.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderReactionOnBooleanFieldChangeRequest : IRequest
{
    public required int EavFieldId { get; set; }

    public required int SalesOrderTypeId { get; set; }

    public required bool Value { get; set; }
}
