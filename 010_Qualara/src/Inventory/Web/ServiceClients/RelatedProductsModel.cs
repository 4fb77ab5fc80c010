/*
 * Holds related products and relation types; the constructor starts both as empty lists rather
 * than null.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RelatedProductsModel
	{
		public IList<IRelatedProduct> RelatedProducts { get; set; }
		public IList<ProductRelationType> RelationTypes { get; set; }

		public RelatedProductsModel()
		{
			RelatedProducts = new List<IRelatedProduct>();
			RelationTypes = new List<ProductRelationType>();
		}
	}
}
