using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

/// <summary>
/// Flag values like BoolFilterOptions, with a bit of its own for a missing value.
/// </summary>
[Flags]
[PublicModel]
public enum NullableBoolFilterOptions
{
    None = 0,
    Yes = 1,
    No = 2,
    IsNull = 4,
}
