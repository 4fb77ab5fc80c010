/*
 * Declares import options holding a query string and a count of rows to skip.
 */
namespace SyncTool.Common
{
    public interface IBaseOleDbImportOptions
    {
        string Query { get; set; }
        int SkipNumberOfRows { get; set; }
    }
}
