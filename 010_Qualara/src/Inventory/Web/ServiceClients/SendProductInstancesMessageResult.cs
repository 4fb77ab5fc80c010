using System;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a result of send product instances message operation.
	/// </summary>
	public class SendProductInstancesMessageResult {
		/// <summary>
		/// Gets or sets a unique identifier of a send message batch.
		/// </summary>
		public Guid? BatchId { get; set; }

		/// <summary>
		/// Gets or sets the kind of the result.
		/// </summary>
		public SendProductInstancesMessageResultKind Kind { get; set; }
	}
}
