namespace Qualara.EBikeConnectClient.Http.Models;

/// <summary>
/// Zero-based page number and page size of one request.
/// </summary>
public class EBikeConnectPagingModel
{
    private const int DefaultPageSize = 100;

    public EBikeConnectPagingModel(int pageNumber, int pageSize)
    {
        PageNumber = pageNumber;
        PageSize = pageSize;
    }

    public int PageNumber { get; }
    public int PageSize { get; }

    public static EBikeConnectPagingModel CreateForFirstPage() => new(0, DefaultPageSize);
}
