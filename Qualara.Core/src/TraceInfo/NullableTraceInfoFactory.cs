/*
 * Builds a NullableTraceInfo stamped with the current time from ITimeService and the user id from
 * ICurrentUserContext.
 */
using Qualara.Core.Authentication;
using Qualara.Core.Contract.Api;
using Qualara.Core.DateAndTime;

namespace Qualara.Core.TraceInfo
{
    /// <summary>
    /// Creates <see cref="NullableTraceInfo"/> with nullable User and non-nullable Date
    /// </summary>
    public class NullableTraceInfoFactory
    {
        private readonly ITimeService _timeService;
        private readonly ICurrentUserContext _currentUserContext;

        public NullableTraceInfoFactory(ITimeService timeService, ICurrentUserContext currentUserContext)
        {
            _timeService = timeService;
            _currentUserContext = currentUserContext;
        }

        /// <summary>
        /// Reads both sources on every call, so each result reflects the time and user context at
        /// that call rather than at construction.
        /// </summary>
        public NullableTraceInfo GetCurrent()
        {
            return NullableTraceInfo.Create(_timeService.GetNow(), _currentUserContext.UserId);
        }
    }
}
