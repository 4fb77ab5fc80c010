using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing a layout's field.
    /// </summary>
    public class ChangeLayoutFieldUpdate : IModelUpdateContract<Layout>
    {
        /// <summary>
        /// Optional. Updates display order.
        /// </summary>
        public Optional<LayoutItemColumn> Column { get; set; }

        /// <summary>
        /// Optional. The display name to update.
        /// </summary>
        public Optional<DisplayNameModel> DisplayNameModel { get; set; }

        /// <summary>
        /// Optional. The id of the field to update.
        /// </summary>
        public Optional<int> FieldId { get; set; }

        /// <summary>
        /// Optional. Id of the layout group to move the field link to.
        /// </summary>
        public Optional<int> LayoutGroupId { get; set; }

        /// <summary>
        /// Reference to the layoutToGroup property of Layout entity.
        /// </summary>
        public required int LayoutToGroupId { get; set; }

        /// <summary>
        /// Optional. Updates display order.
        /// </summary>
        public Optional<int> Order { get; set; }

        /// <summary>
        /// Required. The id of the layout's field to update.
        /// </summary>
        public required int UiFieldId { get; set; }
    }
}
