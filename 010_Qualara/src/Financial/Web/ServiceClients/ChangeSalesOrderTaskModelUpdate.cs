/*
 * Updates task fields on a SalesOrder: assignee, description, start and end dates, floating flag,
 * task state and task type. The dates are DateTimeOffset?, so they keep an offset and can carry
 * null, and IsFloating is the only payload that is not nullable.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSalesOrderTaskModelUpdate : IModelUpdateContract<SalesOrder>
    {
        public Optional<int?> AssigneeUserId { get; set; }
        public Optional<string> Description { get; set; }

        public Optional<DateTimeOffset?> EndDate { get; set; }

        public Optional<bool> IsFloating { get; set; }
        public Optional<DateTimeOffset?> StartDate { get; set; }

        public Optional<int?> TaskStateId { get; set; }

        public Optional<int?> TaskTypeId { get; set; }
    }
}
