/*
 * Entity contract holding creation and last-update timestamps, both with offsets.
 */
using System;

namespace Qualara.Core.Audit
{
    public interface ITrackModificationsDate
    {
        DateTimeOffset CreatedAt { get; set; }

        DateTimeOffset UpdatedAt { get; set; }
    }
}
