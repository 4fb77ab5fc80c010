/*
 * Partial update of a sales order's contact person and requestor, both given as ContactPerson
 * values.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeSalesOrderCustomFieldsModelUpdate : IModelUpdateContract<SalesOrder>
{
    public Optional<ContactPerson> ContactPerson { get; set; }

    public Optional<ContactPerson> Requestor { get; set; }
}
