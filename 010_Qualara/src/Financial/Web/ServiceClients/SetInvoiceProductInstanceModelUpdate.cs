/*
 * Sets an invoice's product instance reference; the property is required but nullable, so a caller
 * must assign it, null included.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Provides mapping for sales initiation data set by a CRM system or whatever.")]
public class SetInvoiceProductInstanceModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public required SalesProductInstanceReference? ProductInstance
    {
        get;
        set;
    }
}
