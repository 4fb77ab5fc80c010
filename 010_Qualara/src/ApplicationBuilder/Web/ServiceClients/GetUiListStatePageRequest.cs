/*
 * Asks for one page of UI list states. Offset and Count set the window, the Optional fields narrow
 * the entries, PropertiesToLoad picks what to load, and SortInfo orders the result. Offset, Count
 * and PropertiesToLoad are required members, so C# rejects any object initializer that leaves one
 * of them out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUiListStatePageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public Optional<UiListStateGroupsFilterMode> GroupsFilterMode { get; set; }
        /// <summary>
        /// Nullable, so a caller may leave this unset rather than choosing true or false.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<BoolFilterOptions> IsQuickAccessAvailableOptions { get; set; }
        public Optional<BoolFilterOptions> IsVisibleOnMainMenuOptions { get; set; }
        public Optional<IList<string>> ListSystemNames { get; set; }
        public required int Offset { get; set; }
        public required UiListStateProperties PropertiesToLoad { get; set; }
        public Optional<string> SearchPattern { get; set; }
        public IList<UiListStateSortInfo> SortInfo { get; set; }

        public GetUiListStatePageRequest()
        {
            // Starting with an empty list lets callers add sort entries at once, without a null
            // check.
            SortInfo = new List<UiListStateSortInfo>();
        }
    }
}
