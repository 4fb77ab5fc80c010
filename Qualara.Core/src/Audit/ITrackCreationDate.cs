/*
 * Entity contract holding the creation timestamp, including its offset.
 */
using System;

namespace Qualara.Core.Audit
{
    public interface ITrackCreationDate
    {
        DateTimeOffset CreatedAt { get; set; }
    }
}
