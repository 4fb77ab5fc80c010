/*
 * Command to complete tasks by id, typed with a Unit result rather than returned data.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CompleteSalesOrderTasksCommand : ICommandWithResult<Unit>
    {

        /// <summary>
        /// Must be set in every initializer, though an empty list still satisfies the type.
        /// </summary>
        public required IList<int> TaskIds { get; set; }
    }
}
