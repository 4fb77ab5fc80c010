/*
 * Command that names a worklog by a required id and gives a required minutes count. It also takes
 * an Optional description and an Optional hour product id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SplitTaskWorklogCommand : ICommand
    {
        public Optional<string> Description { get; set; }
        public Optional<int> HourProductId { get; set; }
        public required int Minutes { get; set; }
        public required int WorklogId { get; set; }
    }
}
