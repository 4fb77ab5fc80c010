/*
 * Marker requests for EAV fields and field types, both polymorphic IRequest models.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.EavFields.Api;

public interface IGetEavFieldsRequest : IRequest
{
}

public interface IGetEavFieldTypesRequest : IRequest
{
}
