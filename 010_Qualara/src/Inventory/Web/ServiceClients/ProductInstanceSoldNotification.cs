/*
 * Notice that a product instance was sold in an organizational unit at a given time. The customer,
 * sales price, used and forced-as-new flags, workflow type and external reference are all
 * optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceSoldNotification
    {
        #region Public properties

        public Optional<EntityDescriptor> Customer { get; set; }

        public Optional<ExternalEntityReference> ExternalReference { get; set; }

        /// <summary>
        /// These two flags are Optional&lt;bool&gt;, so each one has an unset state in addition to
        /// true and false.
        /// </summary>
        public Optional<bool> ForcedSaleAsNew { get; set; }

        public Optional<bool> IsUsed { get; set; }

        public int OrganizationalUnitId { get; set; }

        public int ProductInstanceId { get; set; }

        public Optional<decimal> SalesPrice { get; set; }

        public DateTimeOffset SoldAt { get; set; }

        public Optional<int> WorkflowTypeId { get; set; }

        #endregion
    }
}
