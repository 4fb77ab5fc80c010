/*
 * Request contract bounded by a required FromDate and ToDate. It also needs a list of task ids and
 * takes an Optional list of task state ids.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetTasksByFilterRequest : IRequest
    {
        public required DateTimeOffset FromDate { get; set; }
        public required IList<int> TaskIds { get; set; }
        public Optional<IList<int>> TaskStateIds { get; set; }
        public required DateTimeOffset ToDate { get; set; }
    }
}
