/*
 * Pairs a UiListStateSortProperty with a sort direction; both must be set in object initializers.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UiListStateSortInfo
{
    public required UiListStateSortProperty Property
    {
        get;
        set;
    }
    public required SortDirection SortDirection
    {
        get;
        set;
    }
}
