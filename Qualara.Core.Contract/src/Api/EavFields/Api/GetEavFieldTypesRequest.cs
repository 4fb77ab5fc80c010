/*
 * Request with no parameters; its type alone asks for the field types.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.EavFields.Api;

[PublicModel]
public class GetEavFieldTypesRequest : IGetEavFieldTypesRequest
{
}
