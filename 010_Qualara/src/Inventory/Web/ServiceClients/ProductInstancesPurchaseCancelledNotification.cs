/*
 * Notice that the purchase of a product instance was cancelled. It gives the instance id and its
 * stock date, with an optional external reference.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    ///     Application model of <see cref="Qualara.Inventory.Model.ProductInstancesPurchaseCancelledNotification" />
    /// </summary>
    public class ProductInstancesPurchaseCancelledNotification
    {
        #region Instantiation

        #endregion

        #region Public properties

        public Optional<ExternalEntityReference> ExternalReference { get; set; }

        public int ProductInstanceId { get; set; }

        /// <summary>
        /// StockDate is the stock date of the instance whose purchase is cancelled.
        /// </summary>
        public DateTimeOffset StockDate { get; set; }

        #endregion
    }
}
