/*
 * Adds a Task-returning Async twin for every method of IStockMetadataRecordApiServiceClient, with
 * the same Command or Request argument and the same Response payload. An implementation therefore
 * serves both forms and can stand in wherever the synchronous client is expected.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockMetadataRecordApiServiceAsyncClient : IStockMetadataRecordApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateStockMetadataRecordAsync(CreateStockMetadataRecordCommand command);
    [MustUseReturnValue]
    Task<Response<IList<StockMetadataRecord>>> GetAllStockMetadataRecordsAsync(GetAllStockMetadataRecordsRequest request);
    [MustUseReturnValue]
    Task<Response<GetResult<StockMetadataRecord>>> GetCurrentStockMetadataRecordAsync(GetCurrentStockMetadataRecordRequest request);
    [MustUseReturnValue]
    Task<Response<IList<int>>> GetOrganizationalUnitsWithSameMetadataRecordAsync(GetOrganizationalUnitsWithSameMetadataRecordRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockMetadataRecord>>> GetStockMetadataRecordAsync(GetStockMetadataRecordRequest request);
    
    /// <summary>
    /// Keys each StockMetadataRecord by an int through KeyedResult, so callers match records to the
    /// keys they asked for rather than relying on list order.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, StockMetadataRecord>>>> GetStockMetadataRecordsForOrganizationalUnitsAsync(GetStockMetadataRecordsForOrganizationalUnitsRequest request);
    [MustUseReturnValue]
    Task<Response<Unit>> UpdateStockMetadataRecordAsync(UpdateStockMetadataRecordCommand command);
}
