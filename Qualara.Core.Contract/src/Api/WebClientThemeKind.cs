/*
 * Theme choice for the web client, either light, dark or system, generated for the TypeScript
 * client only.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public enum WebClientThemeKind
{
    Light = 1,
    Dark = 2,
    System = 3,
}
