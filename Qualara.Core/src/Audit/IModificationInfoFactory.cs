/*
 * Produces the ModificationInfo for the current context.
 */
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Core.Audit
{
    public interface IModificationInfoFactory
    {
        ModificationInfo GetCurrentModificationInfo();
    }
}
