/*
 * Sets an invoice's payment due date and the manual-change flag; the date is required yet
 * nullable, so null must be passed explicitly.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetInvoicePaymentDueDateModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public required bool IsPaymentDueDateChangedManually
    {
        get;
        set;
    }
    public required DateTimeOffset? PaymentDueDate
    {
        get;
        set;
    }
}
