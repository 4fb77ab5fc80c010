/*
 * Carries the data for adding one product reference to a product dashboard tab at a required Order
 * position, with an Optional shortcut.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddProductDashboardTabProductReferenceModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductDashboardTab>
    {
        public required Guid GlobalId { get; set; }
        public required int Order { get; set; }
        public required int ProductId { get; set; }
        public Optional<string> Shortcut { get; set; }
    }
}
