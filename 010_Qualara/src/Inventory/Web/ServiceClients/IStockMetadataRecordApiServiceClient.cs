/*
 * Declares the synchronous client contract for stock metadata records: create, update, fetch one,
 * fetch the current one, fetch all, and fetch by organizational unit. Each method takes one
 * Command or Request and returns a Response marked MustUseReturnValue.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockMetadataRecordApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateStockMetadataRecord(CreateStockMetadataRecordCommand command);
    [MustUseReturnValue]
    Response<IList<StockMetadataRecord>> GetAllStockMetadataRecords(GetAllStockMetadataRecordsRequest request);
    [MustUseReturnValue]
    Response<GetResult<StockMetadataRecord>> GetCurrentStockMetadataRecord(GetCurrentStockMetadataRecordRequest request);
    /// <summary>
    /// Returns bare int values in a list rather than keyed results, unlike
    /// GetStockMetadataRecordsForOrganizationalUnits, so nothing pairs each int with a requested
    /// key.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<int>> GetOrganizationalUnitsWithSameMetadataRecord(GetOrganizationalUnitsWithSameMetadataRecordRequest request);

    [MustUseReturnValue]
    Response<GetResult<StockMetadataRecord>> GetStockMetadataRecord(GetStockMetadataRecordRequest request);
    
    [MustUseReturnValue]
    Response<IList<KeyedResult<int, StockMetadataRecord>>> GetStockMetadataRecordsForOrganizationalUnits(GetStockMetadataRecordsForOrganizationalUnitsRequest request);
    [MustUseReturnValue]
    Response<Unit> UpdateStockMetadataRecord(UpdateStockMetadataRecordCommand command);
}
