/*
 * One message sort key; object initializers must set both the property and the direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

public class IncomingEmailMessageSortInfo
{
    public required IncomingEmailMessageSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
