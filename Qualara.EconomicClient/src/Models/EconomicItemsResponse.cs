/*
 * Wraps a cursor-paged list response; Items starts as an empty list.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicItemsResponse<T> : EconomicEntity
{
    public int Cursor { get; set; }
    public IList<T> Items { get; set; } = new List<T>();
}
