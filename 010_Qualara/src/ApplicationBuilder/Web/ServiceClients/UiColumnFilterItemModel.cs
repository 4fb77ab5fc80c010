/*
 * Filter values for one column: the same value fields as UiColumnFilterItem, each wrapped in
 * Optional, but without the Id or the column reference, so it carries only the values themselves.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UiColumnFilterItemModel
{
    public Optional<bool> BooleanValue
    {
        get;
        set;
    }
    public Optional<DateTimeOffset> DateValue
    {
        get;
        set;
    }
    public Optional<decimal> DecimalValue
    {
        get;
        set;
    }
    public Optional<string> EntityDisplayNameValue
    {
        get;
        set;
    }
    public Optional<int> EntityIdValue
    {
        get;
        set;
    }
    public Optional<int> IntValue
    {
        get;
        set;
    }
    public Optional<string> StringValue
    {
        get;
        set;
    }
    public Optional<string> Tag
    {
        get;
        set;
    }
}
