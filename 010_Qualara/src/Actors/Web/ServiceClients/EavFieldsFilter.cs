/*
 * Groups several EAV int-value filters joined by one FilterCompositionOperator. Fields starts as
 * an empty list.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class EavFieldsFilter
{
    public IList<EavFieldItemsIntValueFilter> Fields { get; set; }
    public FilterCompositionOperator Operator { get; set; }

    public EavFieldsFilter()
    {
        Fields = new List<EavFieldItemsIntValueFilter>();
    }
}
