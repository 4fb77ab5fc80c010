using Qualara.Core.Extensions;

namespace Qualara.Core.App
{
    public class DeveloperContext : IDeveloperContext
    {
        public bool IsDebug
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }
    }
}
