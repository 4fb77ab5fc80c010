/*
 * Sends calendar task assignee type lookups to a remote scheduling service by posting each request
 * object through the shared HTTP sender, along with three route strings and the expected response
 * type. Every operation comes as a pair. The async form hands back the sender's task directly. The
 * sync form logs any exception as a warning and then rethrows it. One instance serves as both the
 * async and the sync client interface.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
    internal class CalendarTaskAssigneeTypeApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ICalendarTaskAssigneeTypeApiServiceAsyncClient>, ICalendarTaskAssigneeTypeApiServiceAsyncClient, ICalendarTaskAssigneeTypeApiServiceClient
    {
        public CalendarTaskAssigneeTypeApiServiceClient(WebClientConfiguration config, ILog<CalendarTaskAssigneeTypeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }


        /// <summary>
        /// Returning this makes the base class's Service view point at this same object, so async
        /// calls made through it land on the methods below with no wrapper in between.
        /// </summary>
        public override ICalendarTaskAssigneeTypeApiServiceAsyncClient Service => this;


        /// <summary>
        /// There is no try/catch here, so a failure surfaces through the returned task, or from the
        /// call itself, and this class does not log it, unlike the sync form.
        /// </summary>
        public Task<Response<GetResult<CalendarTaskAssigneeType>>> GetTaskAssigneeTypeAsync(GetTaskAssigneeTypeRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<CalendarTaskAssigneeType>>>(request, "scheduling", "calendarTaskAssigneeType", "getTaskAssigneeType");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<CalendarTaskAssigneeType>> GetTaskAssigneeType(GetTaskAssigneeTypeRequest request)
        {
            try
            {
                // The three strings must stay identical to those in the async twin, otherwise the
                // two forms of the same operation would post to different endpoints.
                return _httpSender.Post<Response<GetResult<CalendarTaskAssigneeType>>>(request, "scheduling", "calendarTaskAssigneeType", "getTaskAssigneeType");
            }
            catch (Exception ex)
            {
                // ex.ToString() writes the exception type, message and stack trace into the log,
                // and the bare throw then rethrows the same exception object with its original
                // stack intact.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<CalendarTaskAssigneeType>>> GetTaskAssigneeTypeBySystemNameAsync(GetTaskAssigneeTypeBySystemNameRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<CalendarTaskAssigneeType>>>(request, "scheduling", "calendarTaskAssigneeType", "getTaskAssigneeTypeBySystemName");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<CalendarTaskAssigneeType>> GetTaskAssigneeTypeBySystemName(GetTaskAssigneeTypeBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CalendarTaskAssigneeType>>>(request, "scheduling", "calendarTaskAssigneeType", "getTaskAssigneeTypeBySystemName");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list comes back typed as IReadOnlyList, so callers get the assignee types without
        /// list-modifying members on that interface.
        /// </summary>
        public Task<Response<IReadOnlyList<CalendarTaskAssigneeType>>> GetTaskAssigneeTypesAsync(GetTaskAssigneeTypesRequest request)
        {
            var response = _httpSender.PostAsync<Response<IReadOnlyList<CalendarTaskAssigneeType>>>(request, "scheduling", "calendarTaskAssigneeType", "getTaskAssigneeTypes");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IReadOnlyList<CalendarTaskAssigneeType>> GetTaskAssigneeTypes(GetTaskAssigneeTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<CalendarTaskAssigneeType>>>(request, "scheduling", "calendarTaskAssigneeType", "getTaskAssigneeTypes");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
