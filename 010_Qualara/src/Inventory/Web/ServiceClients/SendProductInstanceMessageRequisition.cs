using System;
using System.Diagnostics;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a requisition that contains a model related to background send product instance message operations.
	/// </summary>
	[DebuggerDisplay("SendProductInstanceMessageRequisition Id={Id}")]
	public class SendProductInstanceMessageRequisition {
		/// <summary>
		/// Gets or sets the identifier of the batch to send several messages in only one request.
		/// This identifier is used for tracking sent messages.
		/// </summary>
		public Guid BatchId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating when the requisition was created.
		/// </summary>
		public DateTimeOffset CreatedAt { get; set; }

		/// <summary>
		/// Gets or sets the identifier of the email queue item to be sent.
		/// ID is <c>null</c> if <see cref="MessageKind"/> is not set to <see cref="SendProductInstanceMessageKind.Email"/>.
		/// </summary>
		public int? EmailQueueItemId { get; set; }

		/// <summary>
		/// Gets or sets a not resolved email subject that comes from the <see cref="ProductInstanceFilter.EmailSubject"/> field.
		/// Email subject is used to address product instance for which should be applied this message if a recipient is an actor.
		/// </summary>
		public string EmailSubject { get; set; }

		/// <summary>
		/// Gets or sets error if it occurred during creation of the requisition.
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets an not resolved text message that comes from the <see cref="ProductInstance.Message"/> field.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// Gets or sets the kind of the message to be sent
		/// </summary>
		public SendProductInstanceMessageKind MessageKind { get; set; }

		/// <summary>
		/// Gets or sets the organizational unit identifier.
		/// </summary>
		public int OrganizationalUnitId { get; set; }

		/// <summary>
		/// Gets or sets the product instance for which a message should be sent.
		/// </summary>
		public ProductInstance ProductInstance { get; set; }

		/// <summary>
		/// Gets or sets the identifier of the product instance for which a message should be sent.
		/// </summary>
		public int ProductInstanceId { get; set; }

		/// <summary>
		/// Gets or sets an address preference kind.
		/// </summary>
		public SendProductInstanceMessageRecipientPreferenceKind RecipientPreferenceKind { get; set; }

		/// <summary>
		/// Gets or sets a resolved actor identifier from the product instance.
		/// The identifier is <c>null</c> if <see cref="MessageKind"/>
		/// is set to <see cref="SendProductInstanceMessageKind.Email"/> because the identifier is set into <see cref="EmailQueueItem"/>.
		/// </summary>
		public int? ResolvedActorId { get; set; }

		/// <summary>
		/// Gets or sets the final result kind of the message to be sent.
		/// </summary>
		public SendProductInstanceMessageResultKind? ResultKind { get; set; }

		/// <summary>
		/// Gets or sets an error of the sending.
		/// </summary>
		public string SendingError { get; set; }

		/// <summary>
		/// Gets or sets the identifiers of media items that should be sent as attachments.
		/// These identifiers may be empty if attachments are not set.
		/// </summary>
		public string SerializedAttachmentsMediaItemIds { get; set; }

		/// <summary>
		/// Gets or sets the SMS result kind (see <see cref="SendSmsResult.Kind"/> value)
		/// used to detect some processes aborted by a server restart.
		/// </summary>
		public SendSmsResultKind? SmsResultKind { get; set; }

		/// <summary>
		/// Gets or sets the requisition state.
		/// </summary>
		public BackgroundWorkerRequisitionState State { get; set; }

		/// <summary>
		/// Gets or sets a value indicating when the requisition was updated.
		/// </summary>
		public DateTimeOffset UpdatedAt { get; set; }
	}
}
