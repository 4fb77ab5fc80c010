using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for adding a field on an layout.
    /// </summary>
    public class AddLayoutFieldUpdate : IModelUpdateContract<Layout>
    {
        /// <summary>
        /// Optional. Specifies additional, ordered display name.
        /// </summary>
        public Optional<IList<DisplayNameModel>> AdditionalDisplayNameModels { get; set; }

        /// <summary>
        /// Required. Defines display order.
        /// </summary>
        public required LayoutItemColumn Column { get; set; }

        /// <summary>
        /// Required. The display name of the field.
        /// </summary>
        public required DisplayNameModel DisplayNameModel { get; set; }

        /// <summary>
        /// Required. The id of the field to add to layout.
        /// </summary>
        public required int FieldId { get; set; }

        /// <summary>
        /// Required. Id of the layout group to add the field to.
        /// </summary>
        public required int LayoutGroupId { get; set; }

        /// <summary>
        /// Required. Defines display order.
        /// </summary>
        public required int Order { get; set; }
    }
}
