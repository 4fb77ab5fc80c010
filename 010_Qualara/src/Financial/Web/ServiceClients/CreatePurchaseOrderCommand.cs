/*
 * Command creating a purchase order, answered with a CreatePurchaseOrderResult. Lines and other
 * changes are passed as PurchaseOrder model updates. No member is required; Operator,
 * OrganizationalUnitId, SkipAutoOrder and UniqueId are Optional.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Batching;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreatePurchaseOrderCommand : ICommandWithResult<CreatePurchaseOrderResult>
    {
        public List<IModelUpdateContract<PurchaseOrder>> ModelUpdates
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

        public Optional<bool> SkipAutoOrder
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
        /// ModelUpdates starts as an empty list so callers can add to it without creating one; the
        /// public setter can still replace it.
        /// </summary>
        public CreatePurchaseOrderCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<PurchaseOrder>>();
        }
    }
    #endregion
}
