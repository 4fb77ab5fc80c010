using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Inventory.Web.ServiceClients {
	/// <summary>
	/// Represents a message model which describes a search tag added event.
	/// Used to propagate information in a distributed environment.
	/// </summary>
	public class SearchTagAddedMessage: IMessage {
		/// <summary>
		/// Gets or sets information when a message was created.
		/// </summary>
		public DateTimeOffset CreatedAt { get; set; }

		/// <summary>
		/// Gets or sets the type of message.
		/// Somesuch like Created, Updated or Removed.
		/// </summary>
		public string EventType { get; set; }

		/// <summary>
		/// Gets or sets the identifier of an added search tag (an updated entity with a full information).
		/// </summary>
		public int SearchTagId { get; set; }

		/// <summary>
		/// Gets or sets the search tag type identifier.
		/// </summary>
		public int SearchTagTypeId { get; set; }

		/// <summary>
		/// Gets or sets a module that sent a message.
		/// </summary>
		public string SenderModule { get; set; }

		/// <summary>
		/// Gets or sets the identifier of message binary serialized entity.
		/// </summary>
		public int SerializedMessageId { get; set; }

		/// <summary>
		/// Gets or sets a model with short tenant description that sent a message.
		/// </summary>
		public TenantDescriptor Tenant { get; set; }
	}
}
