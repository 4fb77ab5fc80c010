/*
 * Calendar item attachment implementing ICalendarItemAttachment. Next to its kind and integer id,
 * it refers to a media item through a MediaItemReference.
 */
using Qualara.Core.Contract.Api;
using Qualara.Media.Web.ServiceClients;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SchedulingMediaItemAttachment : ICalendarItemAttachment
    {
        public CalendarItemAttachmentKind AttachmentKind { get; set; }
        public int Id { get; set; }
        public MediaItemReference MediaItemReference { get; set; }
    }
}
