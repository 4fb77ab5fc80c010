/*
 * Parameters for a paged survey-type query: required Offset and Count set the window, SortInfo
 * holds the ordering, and Optional properties filter by name patterns, deletion state and
 * creation, update or deletion dates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSurveyTypePageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }

	public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; } = default!;

	public Optional<NullableDateRangeFilter> DeletedAt { get; set; } = default!;

	public Optional<string> DisplayNamePattern { get; set; } = default!;

	public bool? IncludeOverallEntryCount { get; set; } = default!;

	public Optional<BoolFilterOptions> IsDeleted { get; set; } = default!;

	public required int Offset { get; set; }

	/// <summary>
	/// Empty by default rather than null.
	/// </summary>
	public IList<SurveyTypeSortInfo> SortInfo { get; set; } = new List<SurveyTypeSortInfo>();

	public Optional<string> SystemNamePattern { get; set; } = default!;

	public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; } = default!;
}
