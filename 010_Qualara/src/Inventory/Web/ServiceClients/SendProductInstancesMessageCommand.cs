using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a command that send email or SMS messages to product instances
	/// that represent articles from purchase catalog where a product has required workflow displayed as
	/// email or free dialog and required displayed workflow display SMS communication.
	/// </summary>
	public class SendProductInstancesMessageCommand : ICommand {
		/// <summary>
		/// Gets or sets the optional list of attachment media item identifiers which are progressively removed
		/// as the messages are successfully sent. Used only for emails.
		/// </summary>
		public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }

		/// <summary>
		/// Gets or sets the email subject.
		/// This value is optional (<c>null</c> is allowed) and is used to address product instance for which should be applied this message
		/// if a recipient is an actor.
		/// </summary>
		public Optional<string> EmailSubject { get; set; }

		/// <summary>
		/// Gets or sets a filter for a list of product instances that this filter satisfies.
		/// </summary>
		public required ProductInstanceFilter Filter { get; set; }

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		public required string Message { get; set; }

		/// <summary>
		/// Gets or sets a click type value to identify whether a email or SMS should be sent.
		/// </summary>
		public required SendProductInstanceMessageKind MessageKind { get; set; }

		/// <summary>
		/// Gets or sets a kind of contact to choose for communication with customer.
		/// </summary>
		public required SendProductInstanceMessageRecipientPreferenceKind RecipientPreferenceKind { get; set; }

		/// <summary>
		/// Gets or sets the selected ids from <see cref="IsAllSelected"/> state.
		/// This field is only used in the case when the requester doesn't know ids,
		/// but knows filter, for example if some view contains ids, and a user
		/// selects them by a button click, while the requested doesn't know ids available
		/// on the view.
		/// </summary>
		public Optional<SelectedIds> SelectedIds { get; set; }
	}
}
