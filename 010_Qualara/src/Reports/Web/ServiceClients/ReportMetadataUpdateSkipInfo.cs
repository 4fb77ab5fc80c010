/*
 * Reports a skipped metadata update: an empty flag, a message and an optional modification time.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using System;

    public class ReportMetadataUpdateSkipInfo
    {
        public bool IsEmpty { get; set; }

        public string Message { get; set; }

        public DateTimeOffset? ModifiedAt { get; set; }
    }
}
