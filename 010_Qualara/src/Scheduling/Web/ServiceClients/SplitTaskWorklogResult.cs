/*
 * Result holding a SplitTaskWorklogResultKind and a nullable id of the split worklog.
 */
namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SplitTaskWorklogResult
    {
        public SplitTaskWorklogResultKind Kind { get; set; }
        public int? SplitWorklogId { get; set; }
    }
}
