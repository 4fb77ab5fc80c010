/*
 * A page of ApplicationNotes with a nullable overall count; Entries is initialized to an empty
 * list, so a result that is never filled reads as zero entries, not null.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetApplicationNotesPageResult : IPageResult<ApplicationNotes>
    {
        public IList<ApplicationNotes>? Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public GetApplicationNotesPageResult()
        {
            Entries = new List<ApplicationNotes>();
        }
    }
}
