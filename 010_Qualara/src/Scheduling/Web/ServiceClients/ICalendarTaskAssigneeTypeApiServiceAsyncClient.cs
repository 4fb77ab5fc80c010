/*
 * Awaitable reads of calendar task assignee types, each mirroring a synchronous namesake and
 * returning its response inside a Task.
 */
#nullable enable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    /// Extending the synchronous interface obliges implementations to supply both forms of the
    /// three reads.
    /// </summary>
    public interface ICalendarTaskAssigneeTypeApiServiceAsyncClient: ICalendarTaskAssigneeTypeApiServiceClient
    {
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<CalendarTaskAssigneeType>>> GetTaskAssigneeTypeAsync(GetTaskAssigneeTypeRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<CalendarTaskAssigneeType>>> GetTaskAssigneeTypeBySystemNameAsync(GetTaskAssigneeTypeBySystemNameRequest request);
        /// <summary>
        /// The list arrives as an IReadOnlyList, which offers no add or remove members.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Task<Response<IReadOnlyList<CalendarTaskAssigneeType>>> GetTaskAssigneeTypesAsync(GetTaskAssigneeTypesRequest request);
    }
}
