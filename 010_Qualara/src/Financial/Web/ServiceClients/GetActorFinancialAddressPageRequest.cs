/*
 * Paged request for actor financial addresses, with optional filters on actor ids, display name
 * and address fields, ordered by the SortInfo list; the required Offset and Count select the page.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetActorFinancialAddressPageRequest : IRequest, IGetEntryPageRequestBase
	{
		public Optional<int[]> ActorIds { get; set; }

		public Optional<string> AddressLine1 { get; set; }

		public Optional<string> AddressLine2 { get; set; }

		public required int Count { get; set; }

		public Optional<string> Country { get; set; }

		public Optional<string> DisplayName { get; set; }

		public bool? IncludeOverallEntryCount { get; set; }

		public required int Offset { get; set; }

		public Optional<string> PostalCode { get; set; }

		public Optional<string> PostalDistrict { get; set; }

		public IList<ActorFinancialAddressSortInfo> SortInfo { get; set; }

		/// <summary>
		/// Starting SortInfo empty lets callers add sort entries directly, and a request without
		/// any still has a list rather than null.
		/// </summary>
		public GetActorFinancialAddressPageRequest()
		{
			SortInfo = new List<ActorFinancialAddressSortInfo>();
		}
	}
}
