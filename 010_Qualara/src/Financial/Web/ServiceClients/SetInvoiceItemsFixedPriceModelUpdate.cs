/*
 * Sets a fixed decimal amount for the invoice items named by unique id, with the AsOneLine flag
 * and an optional group line text. All but GroupLineText are required, and a required list may
 * still be empty.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Provides mapping for sales initiation data set by a CRM system or whatever.")]
public class SetInvoiceItemsFixedPriceModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public required bool AsOneLine
    {
        get;
        set;
    }
    public required decimal FixedAmount
    {
        get;
        set;
    }
    public Optional<string?> GroupLineText
    {
        get;
        set;
    }
    public required List<Guid> ItemUniqueIds
    {
        get;
        set;
    }
}
