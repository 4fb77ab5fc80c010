/*
 * Identifies a rental to cancel by its instance, customer actor and From–To period, without a
 * rental id.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Application model of <see cref="Qualara.Inventory.Model.ProductInstanceRentalCancellation"/>
    /// </summary>
    public class ProductInstanceRentalCancellation
    {
        #region Instantiation

        #endregion

        #region Public properties

        /// <summary>
        /// <see cref="Actor.Id"/>
        /// </summary>
        public int CustomerActorId { get; set; }

        /// <summary>
        /// From and To must describe the period of the rental being cancelled, together with the
        /// instance and customer.
        /// </summary>
        public DateTimeOffset From { get; set; }

        public int InstanceId { get; set; }

        public DateTimeOffset To { get; set; }

        #endregion
    }
}
