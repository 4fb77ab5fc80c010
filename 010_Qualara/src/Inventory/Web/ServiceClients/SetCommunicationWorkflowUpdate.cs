using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents model that contains communication workflow type.
	/// </summary>
	public class SetCommunicationWorkflowUpdate : IModelUpdateContract<ProductInstanceModel> {
		/// <summary>
		/// Gets or sets the communication workflow type identifier.
		/// If set to <c>null</c> the default workflow for product with type 'CustomerMessage'
		/// will be used for communication.
		/// </summary>
		public required int? CommunicationWorkflowTypeId { get; set; }
	}
}
