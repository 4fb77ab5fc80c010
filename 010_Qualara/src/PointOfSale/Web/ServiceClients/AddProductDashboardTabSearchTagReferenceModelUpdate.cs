/*
 * Carries the single search tag id to add as a reference on a product dashboard tab.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddProductDashboardTabSearchTagReferenceModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductDashboardTab>
    {
        public required int SearchTagId { get; set; }
    }
}
