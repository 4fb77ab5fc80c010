/*
 * Pairs a sort property with a direction; neither is required, so an unset one keeps the default
 * value of its enum.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UiTabContainerStateSortInfo
{
    public SortDirection SortDirection
    {
        get;
        set;
    }
    public UiTabContainerStateSortProperty SortProperty
    {
        get;
        set;
    }
}
