using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// One message sent for a payment link, by email or phone depending on the communication kind.
	/// Updated time marks the last state check, not the creation time.
	/// </summary>
	[DebuggerDisplay("PaymentLinkMessage Id={Id}")]
	public class PaymentLinkMessage
	{
		/// <summary>
		/// Actor fullname.
		/// </summary>
		public string ActorFullName { get; set; }

		/// <summary>
		/// Message actor business identifier.
		/// </summary>
		public int ActorId { get; set; }

		/// <summary>
		/// Message created at time.
		/// </summary>
		public DateTimeOffset CreatedAt { get; set; }

		/// <summary>
		/// Communication email.
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// Payment link message id.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Communication kind.
		/// </summary>
		public PaymentLinkCommunicationKind LinkCommunicationKind { get; set; }

		/// <summary>
		/// Payment link message.
		/// </summary>
		public PaymentLink PaymentLink { get; set; }

		/// <summary>
		/// Phone information.
		/// </summary>
		public PhoneInfo PhoneInfo { get; set; }

		/// <summary>
		/// Current communication state.
		/// </summary>
		public PaymentLinkMessageState State { get; set; }

		/// <summary>
		/// Communication last time check.
		/// </summary>
		public DateTimeOffset UpdatedAt { get; set; }
	}
}
