/*
 * Updates the description, hour product, sales order, task and user of a TimeTracker; the UserId
 * payload is a plain int, while the other ids accept null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeTimeTrackerModelUpdate : IModelUpdateContract<TimeTracker>
    {
        public Optional<string> Description { get; set; }

        public Optional<int?> HourProductId { get; set; }

        public Optional<int?> SalesOrderId { get; set; }

        public Optional<int?> TaskId { get; set; }

        public Optional<int> UserId { get; set; }
    }
}
