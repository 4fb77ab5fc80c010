/*
 * Describes the input fields of a product-instance draft, with each property wrapped in Optional
 * so it can be included or left out on its own.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class StockProductInstanceDraftSource
	{
		public Optional<IList<StockProductInstanceDraftAttributeSource>> Attributes { get; set; }

		public Optional<string> Barcode { get; set; }

		public Optional<int> CommunicationWorkflowTypeId { get; set; }

		public Optional<string> DisplayName { get; set; }

		public Optional<string> ExternalNumber { get; set; }

		public Optional<string> Identifier { get; set; }

		/// <summary>
		/// IsSecondHand and IsUsed are Optional&lt;bool?&gt;, so an explicit null can be passed.
		/// IsSerialNumberAutomaticallyGenerated is Optional&lt;bool&gt; and carries no null.
		/// </summary>
		public Optional<bool?> IsSecondHand { get; set; }

		public Optional<bool> IsSerialNumberAutomaticallyGenerated { get; set; }

		public Optional<bool?> IsUsed { get; set; }

		public Optional<string> RegistrationNumber { get; set; }

		public Optional<string> SerialNumber { get; set; }
	}
}
