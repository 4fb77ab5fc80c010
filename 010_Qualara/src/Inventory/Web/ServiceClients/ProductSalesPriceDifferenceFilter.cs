/*
 * Compares sales prices between a source and a destination, each identified by an organizational
 * unit and a sales price type.
 */
using System.Collections.Generic;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductSalesPriceDifferenceFilter
    {
        #region Instantiation

        public ProductSalesPriceDifferenceFilter()
        {
            // The list of difference kinds to select starts out empty rather than null.
            DifferenceKinds = new List<SalesPriceDifferenceKind>();
        }

        #endregion

        #region Public properties

        public int DestinationOuId { get; set; }

        public int DestinationSalesPriceTypeId { get; set; }

        public IList<SalesPriceDifferenceKind> DifferenceKinds { get; set; }

        public int SourceOuId { get; set; }

        public int SourceSalesPriceTypeId { get; set; }

        #endregion
    }
}
