/*
 * Paged, sortable request for customer subscriptions, with optional filters on ids, activity
 * states, kind, date ranges, an identifier range, a subject pattern and integration flags; the
 * required Offset and Count select the page.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetCustomerSubscriptionsPageRequest : IRequest, IGetEntryPageRequestBase
	{
		public Optional<IReadOnlyList<CustomerSubscriptionActivityState>> ActivityStates { get; set; }

		public Optional<IReadOnlyList<int>> ActorIds { get; set; }

		public required int Count { get; set; }

		/// <summary>
		/// CreatedAt uses a plain nullable date range, while the other date filters here use
		/// NullableDateRangeFilter.
		/// </summary>
		public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

		public Optional<NullableDateRangeFilter> EndAt { get; set; }

		/// <summary>
		/// Identifier filters by an integer range whose bounds may each be null.
		/// </summary>
		public Optional<Range<int?>> Identifier { get; set; }

		public Optional<NullableDateRangeFilter> ImportedAt { get; set; }

		public bool? IncludeOverallEntryCount { get; set; }

		public Optional<BoolFilterOptions> IsIntegratedWithBillwerk { get; set; }

		public Optional<SalesSubscriptionKind> Kind { get; set; }

		public Optional<NullableDateRangeFilter> LastRunAt { get; set; }

		public Optional<NullableDateRangeFilter> NextRunAt { get; set; }

		public required int Offset { get; set; }

		public Optional<BoolFilterOptions> ShouldBeIntegratedWithBillwerk { get; set; }

		public Optional<BoolFilterOptions> ShouldIncludeFullPeriod { get; set; }

		public IList<CustomerSubscriptionSortInfo> SortInfo { get; set; }

		public Optional<NullableDateRangeFilter> StartAt { get; set; }

		public Optional<string?> SubjectPattern { get; set; }

		public Optional<IReadOnlyList<int>> SubscriptionIds { get; set; }

		public Optional<NullableDateRangeFilter> TakenOverAt { get; set; }

		/// <summary>
		/// Starting SortInfo empty lets callers add sort entries directly; the Optional filters
		/// keep their defaults until assigned.
		/// </summary>
		public GetCustomerSubscriptionsPageRequest()
		{
			SortInfo = new List<CustomerSubscriptionSortInfo>();
		}
	}
}
