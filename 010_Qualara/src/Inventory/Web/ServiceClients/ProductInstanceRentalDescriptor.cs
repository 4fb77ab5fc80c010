/*
 * Input describing a rental to record: the instance, the customer actor and display name, the
 * organizational unit, the From–To period and the sales amount, plus an optional source.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductInstanceRentalDescriptor"/>
    /// </summary>
    public class ProductInstanceRentalDescriptor
    {
        #region Instantiation

        #endregion

        #region Public properties

        /// <summary>
        /// <see cref="Actor.Id"/>
        /// </summary>
        public int CustomerActorId { get; set; }

        public string CustomerDisplayName { get; set; }

        public DateTimeOffset From { get; set; }

        public int InstanceId { get; set; }

        public int OrganizationalUnitId { get; set; }

        public decimal SalesAmount { get; set; }

        /// <summary>
        /// Source is Optional, so a descriptor may leave it unset.
        /// </summary>
        public Optional<RentalSource> Source { get; set; }

        public DateTimeOffset To { get; set; }

        #endregion
    }
}
