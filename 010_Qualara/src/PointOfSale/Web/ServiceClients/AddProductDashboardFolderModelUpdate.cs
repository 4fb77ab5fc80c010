/*
 * Carries the data for adding a folder to a product dashboard tab. The caption and colors are
 * required, while the overrides and id lists that pick its content are Optional.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddProductDashboardFolderModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductDashboardTab>
    {
        public Optional<BoolFilterOptions> AvailabilityOverride { get; set; }
        public required int BackgroundColor { get; set; }
        public required string Caption { get; set; }
        public required Guid GlobalId { get; set; }
        public Optional<int> ImageMediaItemId { get; set; }
        public Optional<ProductLayoutKind> LayoutKindOverride { get; set; }
        public Optional<BoolFilterOptions> PhasedOutAvailabilityOverride { get; set; }
        /// <summary>
        /// The id lists are wrapped in Optional and are not created here. An initializer that omits
        /// one leaves the property at the default Optional value, not at an empty list.
        /// </summary>
        public Optional<IList<int>> ProductCategoryIds { get; set; }
        public Optional<ProductIconSize> ProductIconSizeOverride { get; set; }
        public Optional<IList<int>> ProductIds { get; set; }
        public Optional<IList<int>> SearchTagIds { get; set; }
        public required int TextColor { get; set; }
    }
}
