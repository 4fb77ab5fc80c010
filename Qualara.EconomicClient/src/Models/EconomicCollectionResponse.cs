/*
 * Wraps a list response: its items plus the paging details.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicCollectionResponse<T>: EconomicEntity
{
    public IList<T>? Collection { get; set; }
    public EconomicPagination? Pagination { get; set; }
}
