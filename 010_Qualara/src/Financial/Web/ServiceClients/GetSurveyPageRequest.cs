/*
 * Carries the parameters of a paged survey query: required Offset and Count bound the page,
 * SortInfo lists ordering entries, and the Optional-wrapped properties hold filters by ids,
 * subject and time ranges.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSurveyPageRequest : IRequest, IGetEntryPageRequestBase
{
	public Optional<IReadOnlyList<int>> ActorIds { get; set; } = default!;

	/// <summary>
	/// Initialized to an empty list so callers can add sort entries without creating one first.
	/// </summary>
	public IList<SurveySortInfo> SortInfo { get; set; } = new List<SurveySortInfo>();

	public required int Count { get; set; }

	public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; } = default!;

	public bool? IncludeOverallEntryCount { get; set; } = default!;

	public Optional<IReadOnlyList<int>> InstanceIds { get; set; } = default!;

	public required int Offset { get; set; }

	public Optional<SurveySubjectCriteria> Subject { get; set; } = default!;

	public Optional<NullableDateRangeFilter> SubmittedAt { get; set; } = default!;

	public Optional<IReadOnlyList<int>> SurveyTypeIds { get; set; } = default!;

	public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; } = default!;
}
