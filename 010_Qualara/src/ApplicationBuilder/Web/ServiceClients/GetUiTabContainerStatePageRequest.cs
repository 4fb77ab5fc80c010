/*
 * Asks for one page of UI tab container states. The required Offset and Count set the window. The
 * Optional fields filter by creation and update times, creating and updating user ids, display
 * name pattern and container system names, and SortInfo orders the result.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetUiTabContainerStatePageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        /// <summary>
        /// The range is typed over DateTimeOffset?, so its values may be null; UpdatedAt has the
        /// same shape.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<IList<int>> CreatedByUserIds { get; set; }
        public Optional<string> DisplayNamePattern { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public IList<UiTabContainerStateSortInfo> SortInfo { get; set; }
        public Optional<IList<string>> TabContainerSystemNames { get; set; }
        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
        public Optional<IList<int>> UpdatedByUserIds { get; set; }

        public GetUiTabContainerStatePageRequest()
        {
            // SortInfo starts as an empty list, so sort entries can be added without a null check.
            SortInfo = new List<UiTabContainerStateSortInfo>();
        }
    }
}
