/*
 * One page of SMS message log entries, with an overall entry count that may be null.
 */
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SmsMessageLogPageResult : IPageResult<SmsMessageLog>
    {
        public SmsMessageLogPageResult()
        {
            // Entries starts empty, so an empty page has no null list.
            Entries = new List<SmsMessageLog>();
        }

        public IList<SmsMessageLog> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
    }
}
