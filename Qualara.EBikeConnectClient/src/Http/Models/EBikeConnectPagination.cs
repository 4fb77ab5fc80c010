/*
 * Paging block of a reply. The client's page loop reads only HasMore and keeps its own page
 * counter.
 */
namespace Qualara.EBikeConnectClient.Http.Models;

public class EBikeConnectPagination
{
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public bool HasMore { get; set; }
}
