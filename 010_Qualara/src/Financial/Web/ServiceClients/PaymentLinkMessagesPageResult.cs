using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Payment link messages page result.
	/// </summary>
	public class PaymentLinkMessagesPageResult
		: IPageResult<PaymentLinkMessage>
	{
		/// <summary>
		/// Payment link messages collection.
		/// </summary>
		public IList<PaymentLinkMessage> Entries { get; set; } = new List<PaymentLinkMessage>();

		/// <summary>
		/// Total number of payment link messages.
		/// </summary>
		public int? OverallEntryCount { get; set; }

	}

}
