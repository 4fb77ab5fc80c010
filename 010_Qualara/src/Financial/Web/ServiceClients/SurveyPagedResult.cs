/*
 * Page of Survey entries for IPageResult; the constructor starts Entries as an empty list, so a
 * new page is empty, not null.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SurveyPagedResult : IPageResult<Survey>
    {
        public IList<Survey> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public SurveyPagedResult()
        {
            Entries = new List<Survey>();
        }
    }
}
