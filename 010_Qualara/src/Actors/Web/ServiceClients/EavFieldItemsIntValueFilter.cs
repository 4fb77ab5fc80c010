/*
 * Filter that names an EAV field and the integer values to test it against. Values starts as an
 * empty list.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class EavFieldItemsIntValueFilter
{
    /// <summary>
    /// EAV field name
    /// </summary>
    public string FieldName { get; set; }

    public IList<int> Values { get; set; }

    public EavFieldItemsIntValueFilter()
    {
        Values = new List<int>();
    }
}
