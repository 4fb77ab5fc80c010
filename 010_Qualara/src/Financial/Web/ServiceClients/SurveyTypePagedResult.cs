/*
 * Page of SurveyType entries for IPageResult; the constructor starts Entries as an empty list, so
 * callers can add entries without a null check.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SurveyTypePagedResult : IPageResult<SurveyType>
    {
        public IList<SurveyType> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public SurveyTypePagedResult()
        {
            Entries = new List<SurveyType>();
        }
    }
}
