/*
 * Builds audit ModificationInfo stamps from the time service's current time and the current user's
 * id. Both are read on each call, so every stamp reflects the moment and the user of that call.
 */
using Qualara.Core.Authentication;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.DateAndTime;

namespace Qualara.Core.Audit
{
    internal class ModificationInfoFactory : IModificationInfoFactory
    {
        private readonly ITimeService _timeService;
        private readonly ICurrentUserContext _currentUserContext;

        public ModificationInfoFactory(ITimeService timeService, ICurrentUserContext currentUserContext)
        {
            _timeService = timeService;
            _currentUserContext = currentUserContext;
        }
        
        public ModificationInfo GetCurrentModificationInfo()
        {
            return ModificationInfo.Create(_timeService.GetNow(), _currentUserContext.UserId);
        }
    }
}
