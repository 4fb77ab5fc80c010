/*
 * An attachment on a calendar item, identified by Id, with AttachmentKind telling which type of
 * attachment it is.
 */
#nullable enable

using Qualara.Core.Contract.Api;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public interface ICalendarItemAttachment: IPolymorphicModel
    {
        CalendarItemAttachmentKind AttachmentKind { get; set; }
        int Id { get; set; }
    }
}
