/*
 * A suppress-updates-tracking scope whose Dispose does nothing, so entering or leaving it leaves
 * update tracking unchanged.
 */
using Qualara.Core.Authentication;
using Qualara.Core.DateAndTime;
using Qualara.Core.Extensions;
using Qualara.Core.Identity;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Core.Audit
{
    internal class NoSuppressingUpdatesTrackingScope : ISuppressUpdatesTrackingScope
    {
        public void Dispose()
        {
        }
    }
}
