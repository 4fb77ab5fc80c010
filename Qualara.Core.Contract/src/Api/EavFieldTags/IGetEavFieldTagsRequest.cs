/*
 * Marks a request for EAV field tags; through IRequest it is polymorphic.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.EavFieldTags;

public interface IGetEavFieldTagsRequest : IRequest
{
}
