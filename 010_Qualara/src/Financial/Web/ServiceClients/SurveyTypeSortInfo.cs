/*
 * Pairs a SurveyTypeSortProperty with a SortDirection for ordering survey types.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SurveyTypeSortInfo
    {
        public SurveyTypeSortProperty Property { get; set; }
        public SortDirection SortDirection { get; set; }
    }
}
