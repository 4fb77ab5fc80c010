/*
 * One page of rentals. The constructor assigns an empty list, so a new result starts with no
 * entries rather than with null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceRentalPageResult : IPageResult<ProductInstanceRental>
    {
        #region Instantiation

        public ProductInstanceRentalPageResult()
        {
            Entries = new List<ProductInstanceRental>();
        }

        #endregion

        #region Public properties

        public IList<ProductInstanceRental> Entries { get; set; }

        /// <summary>
        /// This count is nullable, so the total number of entries across pages can be left unknown.
        /// </summary>
        public int? OverallEntryCount { get; set; }

        #endregion
    }
}
