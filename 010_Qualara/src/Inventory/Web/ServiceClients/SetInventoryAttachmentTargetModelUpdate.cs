using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a single value that overrides <see cref="InventoryAttachment.TargetContext"/> value.
	/// </summary>
	public class SetInventoryAttachmentTargetModelUpdate : IModelUpdateContract<InventoryAttachment> {
		/// <summary>
		/// Gets or sets the attachment target kind to set.
		/// </summary>
		public required InventoryAttachmentTarget InventoryAttachmentTarget { get; set; }
	}
}
