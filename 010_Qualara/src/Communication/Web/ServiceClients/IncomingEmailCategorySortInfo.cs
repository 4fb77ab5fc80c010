/*
 * One sort key made of a property and a direction; neither member is required here.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

public class IncomingEmailCategorySortInfo
{
    public IncomingEmailCategorySortProperty Property { get; set; }

    public SortDirection SortDirection { get; set; }
}
