/*
 * Three-way choice of yes, no or inherit, generated for the TypeScript client only.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public enum OverrideMode
{
    Yes = 1,
    No = 2,
    Inherit = 3,
}
