/*
 * Adds last-update ModificationInfo on top of creation tracking.
 */
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Core.Audit
{
    public interface ITrackModifications : ITrackCreation
    {
        ModificationInfo UpdatedInfo { get; set; }
    }
}
