/*
 * Page request for approve records, with required Offset and Count and Optional-wrapped filters on
 * notes ids, creation range, tenants and a user name pattern.
 */
#nullable enable
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetApplicationNotesApproveRecordPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<IList<int>> ApplicationNotesIds { get; set; }

        public required int Count { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAtRange { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public IList<ApplicationNotesApproveRecordSortInfo> SortInfo { get; set; }

        /// <summary>
        /// Tenants are given as a SelectedIds value rather than as a plain list of ids like
        /// ApplicationNotesIds.
        /// </summary>
        public Optional<SelectedIds> TenantIds { get; set; }

        public Optional<string?> UserNamePattern { get; set; }

        public GetApplicationNotesApproveRecordPageRequest()
        {
            // The sort list starts empty and non-null; add entries to request an order.
            SortInfo = new List<ApplicationNotesApproveRecordSortInfo>();
        }
    }
}
