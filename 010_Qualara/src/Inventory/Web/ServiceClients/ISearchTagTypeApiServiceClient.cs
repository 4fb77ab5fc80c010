/*
 * Declares the blocking search tag type client. Creating yields a Response<int>, reads return a
 * GetResult or an IList, update returns the payload-free Unit, and delete returns a
 * DeleteSearchTagTypeResult.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISearchTagTypeApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateSearchTagType(CreateSearchTagTypeCommand command);

    [MustUseReturnValue]
    Response<DeleteSearchTagTypeResult> DeleteSearchTagType(DeleteSearchTagTypeCommand command);

    [MustUseReturnValue]
    Response<IList<SearchTagType>> GetAllSearchTagTypes(GetAllSearchTagTypesRequest request);

    [MustUseReturnValue]
    Response<GetResult<SearchTagType>> GetSearchTagType(GetSearchTagTypeRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSearchTagType(UpdateSearchTagTypeCommand command);
}
