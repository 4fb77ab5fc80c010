/*
 * Blocking reads of calendar task assignee types: the single lookups return a GetResult, and the
 * plural call returns an IReadOnlyList.
 */
#nullable enable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public interface ICalendarTaskAssigneeTypeApiServiceClient
    {
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<CalendarTaskAssigneeType>> GetTaskAssigneeType(GetTaskAssigneeTypeRequest request);

        /// <summary>
        /// Looks up a type by system name with its own request type, returning the same GetResult
        /// shape as GetTaskAssigneeType.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<CalendarTaskAssigneeType>> GetTaskAssigneeTypeBySystemName(GetTaskAssigneeTypeBySystemNameRequest request);

        [PublicAPI, MustUseReturnValue]
        Response<IReadOnlyList<CalendarTaskAssigneeType>> GetTaskAssigneeTypes(GetTaskAssigneeTypesRequest request);
    }
}
