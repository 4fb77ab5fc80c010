/*
 * Stored link between a task id and a media item id, held in CalendarTaskEntity.Attachments.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarTaskAttachmentEntity Id={Id}")]
    public class CalendarTaskAttachmentEntity
    {
        public int Id { get; set; }

        public int MediaItemId { get; set; }

        public int TaskId { get; set; }
    }
}
