/*
 * Kind of calendar item attachment. Undefined is 0, so it is the default value.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum CalendarItemAttachmentKind
    {
        Undefined = 0,
        MediaItem = 1,
    }
}
