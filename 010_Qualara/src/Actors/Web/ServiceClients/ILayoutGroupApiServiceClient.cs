/*
 * Synchronous contract for layout groups. Create returns an int, the reads return a GetResult or
 * an IList, and the uniqueness check returns a bool. Ordering and update return Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface ILayoutGroupApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateLayoutGroup(CreateLayoutGroupCommand command);

    [MustUseReturnValue]
    Response<GetResult<LayoutGroup>> GetLayoutGroupBySystemName(GetLayoutGroupBySystemNameRequest request);

    [MustUseReturnValue]
    Response<IList<LayoutGroup>> GetLayoutGroups(GetLayoutGroupsRequest request);

    [MustUseReturnValue]
    Response<bool> IsLayoutGroupSystemNameUnique(IsLayoutGroupSystemNameUniqueRequest request);

    /// <summary>
    /// Lookup yields a List of EntityDescriptor, a lighter type than the LayoutGroup returned by
    /// the other reads.
    /// </summary>
    [MustUseReturnValue]
    Response<List<EntityDescriptor>> LookupLayoutGroups(LookupLayoutGroupsRequest request);

    /// <summary>
    /// Ordering goes through its own command and returns no payload.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> OrderLayoutGroups(OrderLayoutGroupsCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateLayoutGroup(UpdateLayoutGroupCommand command);
}
