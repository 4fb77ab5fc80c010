/*
 * Holds a page size and the number of pages to skip, which are sent as the skippages and pagesize
 * query parameters.
 */
namespace Qualara.EconomicClient.Http
{
    public class EconomicHttpPagingModel
    {
        public int SkipPages { get; set; }

        public int PageSize { get; set; }

        public EconomicHttpPagingModel(int skipPages, int pageSize)
        {
            SkipPages    = skipPages;
            PageSize     = pageSize;
        }
    }
}
