/*
 * Result listing per-line outcomes; Lines has no initializer and stays null until set.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class AreLimitsExceededResult
    {
        public IReadOnlyList<LimitLineResult> Lines { get; set; }
    }
}
