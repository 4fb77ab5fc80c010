/*
 * Filter model holding a required pattern and kind; IsExactMatch derives from Kind and Newtonsoft
 * skips it.
 */
using Qualara.Core.Contract.Api.Attributes;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Filters.Models;

[PublicModel]
public class IdentifierFilter
{
    public required string Pattern { get; init; }
    public IdentifierFilterKind Kind { get; init; }

    [JsonIgnore]
    public bool IsExactMatch => Kind == IdentifierFilterKind.ExactMatch;
}
