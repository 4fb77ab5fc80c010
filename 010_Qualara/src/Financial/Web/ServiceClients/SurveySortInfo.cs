/*
 * Pairs a SurveySortProperty with a SortDirection for ordering surveys.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SurveySortInfo
    {
        public SurveySortProperty Property { get; set; }
        public SortDirection SortDirection { get; set; }
    }
}
