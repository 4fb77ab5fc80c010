/*
 * Column sort direction and order, without the Id and column reference of UiColumnSortState.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UiColumnSortStateModel
{
    public SortDirection SortDirection
    {
        get;
        set;
    }
    public int SortOrder
    {
        get;
        set;
    }
}
