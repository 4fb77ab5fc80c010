using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using OrganizationalUnit = Qualara.Security.Web.ServiceClients.OrganizationalUnit;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Awaitable forms of the stock setup and organizational mapping operations. OrganizationalUnit is
/// aliased to the security client's type so it doesn't clash with the organizational-units
/// namespace imported above.
/// </summary>
public interface IStockSetupApiServiceAsyncClient : IStockSetupApiServiceClient
{
    /// <summary>
    /// Wrapped in GetResult, so a caller should be ready for the current metadata record not being
    /// present.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetResult<StockMetadataRecord>>> GetCurrentMetadataRecordAsync(
	    GetCurrentMetadataRecordRequest request);
    
    /// <summary>
    /// Maps one stock organizational unit to the ids of its organizational units. The list sits
    /// inside GetResult, so it may be absent as well as empty.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetResult<List<int>>>> GetOrganizationalUnitIdsByStockOrganizationalUnitAsync(
        GetOrganizationalUnitIdsByStockOrganizationalUnitRequest request);

    /// <summary>
    /// Gets the product metadata record scope related to the stock
    /// organizational unit of the specified organizational unit.
    /// </summary>
    /// <param name="request">Provides all paramenters to get the related stock metadata record scope.</param> 
    [MustUseReturnValue] Task<Response<StockMetadataRecordDefinitionScope>> GetStockMetadataRecordDefinitionScopeAsync(
	    GetStockMetadataRecordDefinitionScopeRequest request);

    /// <param name="request">Request parameters to use when getting stock metadata record definition scopes.</param>
    /// <returns>Stock metadata definition scopes for all organizational units in specified sales environment.</returns>
    [MustUseReturnValue] Task<Response<IList<StockMetadataRecordDefinitionScope>>> GetStockMetadataRecordDefinitionScopesAsync(
	    GetStockMetadataRecordDefinitionScopesRequest request);
    
    /// <summary>
    /// Resolves a single stock organizational unit id. It is wrapped in GetResult, so a caller
    /// should not treat the id as always present.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetResult<int>>> GetStockOrganizationalUnitIdAsync(
        GetStockOrganizationalUnitIdRequest request);

    /// <summary>
    /// Batch lookup that returns a ResponseList of KeyedResult&lt;int, int&gt; rather than a
    /// Response. Each entry pairs an input id with its resolved id, so match results by key, not by
    /// position.
    /// </summary>
    [MustUseReturnValue] Task<ResponseList<KeyedResult<int, int>>>
	    GetStockOrganizationalUnitIdsByOrganizationalUnitIdsAsync(
		    GetStockOrganizationalUnitIdsByOrganizationalUnitIdsRequest request);    

    /// <param name="request">Provides all parameters to get the related organizational units.</param> 
    [MustUseReturnValue]
    Task<Response<List<OrganizationalUnit>>> GetStockOrganizationalUnitsAsync(GetStockOrganizationalUnitsRequest request);

    /// <summary>
    /// Returns the mapping between stock organizational units as a list of mapping entries.
    /// </summary>
    [MustUseReturnValue] Task<Response<IList<StockOrganizationalUnitMappingEntry>>> GetStockOrganizationalUnitsMappingAsync(
	    GetStockOrganizationalUnitsMappingRequest request);
    
    /// <summary>
    /// Reads the stock setup; the edit model is fetched separately on the next line.
    /// </summary>
    [MustUseReturnValue] Task<Response<StockSetup>> GetStockSetupAsync(GetStockSetupRequest request);
    /// <summary>
    /// Returns an edit model for the setup, which is a separate type from StockSetup.
    /// </summary>
    [MustUseReturnValue] Task<Response<StockSetupEditModel>> GetStockSetupEditModelAsync(
	    GetStockSetupEditModelRequest request);
    
    /// <returns>An object holding a collection of stock setup overrides and another holding a collection of
    /// inherited stock setup overrides from organizational levels.</returns>
    [MustUseReturnValue] Task<Response<GetResult<StockSetupOverrideInfo>>> GetStockSetupOverrideAsync(
	    GetStockSetupOverrideRequest request);
    
    /// <param name="request">The organizational unit to get setup overrides for.</param>
    /// <returns>The defined organizational levels for the selected organizational unit.</returns>
    [MustUseReturnValue] Task<Response<DefinedLevelsInfo>> GetStockSetupOverridesDefinedLevelsAsync(
	    GetStockSetupOverridesDefinedLevelsRequest request);
    
    /// <summary>
    /// Resets an override and returns Unit, so the outcome shows only through the response wrapper.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> ResetStockSetupOverrideAsync(
            ResetStockSetupOverrideCommand command);
    /// <summary>
    /// The update returns an UpdateStockSetupResult rather than Unit, so callers should inspect it.
    /// </summary>
    [MustUseReturnValue] Task<Response<UpdateStockSetupResult>> UpdateStockSetupAsync(UpdateStockSetupCommand command);
    /// <summary>
    /// Updates an override; compare this with the reset call above, which takes a separate command.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> UpdateStockSetupOverrideAsync(UpdateStockSetupOverrideCommand command);
}
