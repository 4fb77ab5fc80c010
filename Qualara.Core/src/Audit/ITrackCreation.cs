/*
 * Entity contract holding the ModificationInfo recorded at creation.
 */
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Core.Audit
{
    public interface ITrackCreation
    {
        ModificationInfo CreatedInfo { get; set; }
    }
}
