/*
 * Reports a completed time tracker's id and result code; the work log result code is nullable.
 */
using Qualara.Core.Contract.Api.Response;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CompleteTimeTrackerResult
    {

        public AddWorkLogResultCode? AddWorkLogResult { get; set; }

        public CompleteTimeTrackerResultCode Code { get; set; }

        public int TimeTrackerId { get; set; }
    }
}
