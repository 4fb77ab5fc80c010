/*
 * Same shape as the single-order command, but with a required MainPurchaseOrderId plus an Optional
 * list of other order ids.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;

    #region source file itself
    public class CreatePurchaseDeliveryBasedOnPurchaseOrdersCommand : ICommand
    {
        public required int MainPurchaseOrderId
        {
            get;
            set;
        }

        public Optional<OperatorDescriptor> Operator
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as IList&lt;int&gt;, so any list implementation can be assigned; being Optional,
        /// it can be left out entirely.
        /// </summary>
        public Optional<IList<int>> OtherPurchaseOrderIds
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
