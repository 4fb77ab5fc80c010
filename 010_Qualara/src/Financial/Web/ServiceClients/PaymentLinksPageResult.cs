using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{

	/// <summary>
	/// Payment links page result.
	/// </summary>
	public class PaymentLinksPageResult
		: IPageResult<PaymentLink>
	{
		/// <summary>
		/// Payment links collection.
		/// </summary>
		public IList<PaymentLink> Entries { get; set; } = new List<PaymentLink>();

		/// <summary>
		/// Total number of payment links.
		/// </summary>
		public int? OverallEntryCount { get; set; }

	}

}
