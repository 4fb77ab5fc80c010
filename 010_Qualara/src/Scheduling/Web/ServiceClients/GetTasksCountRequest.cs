/*
 * Request contract whose three criteria are all Optional wrappers: a creator id, task ids and task
 * state ids. None of them must be set when the object is created.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksCountRequest : IRequest
    {
        public Optional<int> CreatedBy { get; set; }
        public Optional<IList<int>> TaskIds { get; set; }
        public Optional<IList<int>> TaskStateIds { get; set; }
    }
}
