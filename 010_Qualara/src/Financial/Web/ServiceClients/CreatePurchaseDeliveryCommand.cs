/*
 * Command creating a purchase delivery, answered with a CreatePurchaseDeliveryResult. No member is
 * required. The delivery's content travels as a list of PurchaseDelivery model updates, which the
 * two CreatePurchaseDeliveryItemModelUpdate types here implement.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Batching;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreatePurchaseDeliveryCommand : ICommandWithResult<CreatePurchaseDeliveryResult>
    {
        public List<IModelUpdateContract<PurchaseDelivery>> ModelUpdates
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

        public Optional<Guid> UniqueId
        {
            get;
            set;
        }

        /// <summary>
        /// ModelUpdates starts as an empty list so item updates can be added without creating one.
        /// </summary>
        public CreatePurchaseDeliveryCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<PurchaseDelivery>>();
        }
    }
    #endregion
}
