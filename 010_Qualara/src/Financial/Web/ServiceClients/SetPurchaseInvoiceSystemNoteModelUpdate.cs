/*
 * Replaces the system note of a purchase invoice; the note is a required non-nullable string,
 * though an empty string still satisfies that.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Provides updating the system note of purchase invoice.")]
public class SetPurchaseInvoiceSystemNoteModelUpdate : IModelUpdateContract<PurchaseInvoice>
{
    [Description("""
    Defines the new system note.
    """)]
    public required string SystemNote
    {
        get;
        set;
    }
}
