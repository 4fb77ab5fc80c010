/*
 * Command creating a purchase invoice, answered with a CreatePurchaseInvoiceResult. The invoice
 * lines are supplied as PurchaseInvoice model updates, which the two
 * CreatePurchaseInvoiceItemModelUpdate types implement. No member is required, so an empty
 * initializer compiles.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Batching;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreatePurchaseInvoiceCommand : ICommandWithResult<CreatePurchaseInvoiceResult>
    {
        public Optional<PurchaseInvoiceState> DraftState
        {
            get;
            set;
        }

        public List<IModelUpdateContract<PurchaseInvoice>> ModelUpdates
        {
            get;
            set;
        }

        public Optional<OperatorDescriptor> Operator
        {
            get;
            set;
        }

        public Optional<int> OrganizationalUnitId
        {
            get;
            set;
        }

        /// <summary>
        /// OriginalInvoiceId and UseOriginalAppendix are separate Optional members; nothing in this
        /// class ties one to the other.
        /// </summary>
        public Optional<int> OriginalInvoiceId
        {
            get;
            set;
        }

        public Optional<Guid> UniqueId
        {
            get;
            set;
        }

        public Optional<bool> UseOriginalAppendix
        {
            get;
            set;
        }

        /// <summary>
        /// Starts ModelUpdates as an empty list so lines can be added at once; the public setter
        /// can still replace it.
        /// </summary>
        public CreatePurchaseInvoiceCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<PurchaseInvoice>>();
        }
    }
    #endregion
}
