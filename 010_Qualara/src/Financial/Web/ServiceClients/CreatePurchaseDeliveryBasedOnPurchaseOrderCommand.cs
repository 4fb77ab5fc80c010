/*
 * Command, with no typed result, that names one purchase order by its required PurchaseOrderId.
 * Operator and UniqueId are Optional and may be left out of an initializer.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreatePurchaseDeliveryBasedOnPurchaseOrderCommand : ICommand
    {
        public Optional<OperatorDescriptor> Operator
        {
            get;
            set;
        }

        public required int PurchaseOrderId
        {
            get;
            set;
        }

        public Optional<Guid> UniqueId
        {
            get;
            set;
        }
    }
    #endregion
}
