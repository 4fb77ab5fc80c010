/*
 * Plain data holders with public fields and no behaviour of their own: one type pairs a Product
 * with its ComposedProductItem list, and three external types carry product and composed-product
 * identifiers, product ids and quantities.
 */
using Qualara.Inventory.Web.ServiceClients;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.ComposedProductsImportAction
{
    public class ExtendedComposedProduct
    {
        public List<ComposedProductItem> ComposedProductItems;
        public Product Product;

        /// <summary>
        /// The empty constructor leaves both fields null, so a caller must assign
        /// ComposedProductItems before adding entries to it.
        /// </summary>
        public ExtendedComposedProduct()
        {
        }
    }

    public class ExternalComposedProduct
    {
        public List<ExternalComposedProductItem> ComposedProductItems;
        public int ProductId;
        public string ProductIdentifier;
        public string ComposedProductIdentifier;
        public int Quantity;
    }

    public class ExternalComposedProductItem
    {
        public string ComposedProductIdentifier;
        public int ProductId;
        public int Quantity;
    }

    public class ExternalComposedProductReader
    {
        public string ComposedProductIdentifier;
        public string ProductIdentifier;
        public int Quantity;
    }
}
