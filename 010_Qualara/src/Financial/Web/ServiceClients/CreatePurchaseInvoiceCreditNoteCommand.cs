/*
 * Command, with no typed result, naming a purchase invoice by its required PurchaseInvoiceId.
 * InvoiceDate and Operator are Optional and may be left out of an initializer.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreatePurchaseInvoiceCreditNoteCommand : ICommand
    {
        public Optional<DateTimeOffset> InvoiceDate
        {
            get;
            set;
        }

        public Optional<OperatorDescriptor> Operator
        {
            get;
            set;
        }

        public required int PurchaseInvoiceId
        {
            get;
            set;
        }
    }
    #endregion
}
