using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Emails;

[PublicModel]
public enum EmailKind
{
    /// <summary>
    /// Starts at 1, so 0 is no valid kind.
    /// </summary>
    Primary = 1,
    Secondary = 2,
    /// <summary>
    /// Translated to 'Invoice recipient'.
    /// </summary>
    Invoice = 3,
}
