/*
 * Page request for application notes: PublishState is required along with Offset and Count, while
 * the kind, a search pattern and a tenant selection are Optional-wrapped.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetApplicationNotesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Despite the name ApplicationNotesType, this holds an ApplicationNotesKind value.
        /// </summary>
        public Optional<ApplicationNotesKind> ApplicationNotesType { get; set; }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public required ApplicationNotesPublishState PublishState { get; set; }

        public Optional<string?> SearchPattern { get; set; }

        public IList<ApplicationNotesSortInfo> SortInfo { get; set; }

        public Optional<TenantsSelection> Tenants { get; set; }

        public GetApplicationNotesPageRequest()
        {
            // SortInfo starts as an empty list rather than null.
            SortInfo = new List<ApplicationNotesSortInfo>();
        }
    }
}
