/*
 * Targets one invoice by id, with no other input.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetInvoicePaymentIdentifierCommand : ICommand
{
    public required int InvoiceId
    {
        get;
        set;
    }
}
