/*
 * Synchronous contract for layouts. It covers create, a read by system name, a list read, a system
 * name uniqueness check and update.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface ILayoutApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateLayout(CreateLayoutCommand command);

    [MustUseReturnValue]
    Response<GetResult<Layout>> GetLayoutBySystemName(GetLayoutBySystemNameRequest request);

    /// <summary>
    /// Returns layouts as an IList in a Response, not the keyed ResponseList that the role and type
    /// clients use.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<Layout>> GetLayouts(GetLayoutsRequest request);

    [MustUseReturnValue]
    Response<bool> IsLayoutSystemNameUnique(IsLayoutSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateLayout(UpdateLayoutCommand command);
}
