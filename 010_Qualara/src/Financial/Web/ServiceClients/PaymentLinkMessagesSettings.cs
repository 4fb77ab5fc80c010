using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Text templates for payment link messages, one for email subject and body and one for SMS,
	/// plus the report system name used.
	/// </summary>
	[DebuggerDisplay("PaymentLinkMessagesSettings Id={Id}")]
	public class PaymentLinkMessagesSettings
	{
		/// <summary>
		/// Email body text.
		/// </summary>
		public string EmailBodyText { get; set; }

		/// <summary>
		/// Email subject.
		/// </summary>
		public string EmailSubject { get; set; }

		/// <summary>
		/// Payment link messages settings id.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Report system name.
		/// </summary>
		public string ReportSystemName { get; set; }

		/// <summary>
		/// Sms text.
		/// </summary>
		public string SmsText { get; set; }
	}

}
