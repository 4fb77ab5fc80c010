using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using OrganizationalUnit = Qualara.Security.Web.ServiceClients.OrganizationalUnit;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Blocking client for stock setup and organizational mapping. OrganizationalUnit here is the
/// aliased security client type.
/// </summary>
public interface IStockSetupApiServiceClient
{
    /// <summary>
    /// A GetResult wrapper means the current metadata record may be missing.
    /// </summary>
    [MustUseReturnValue] Response<GetResult<StockMetadataRecord>> GetCurrentMetadataRecord(
	    GetCurrentMetadataRecordRequest request);
    
    /// <summary>
    /// The organizational unit ids come wrapped in GetResult, so the list itself may be absent.
    /// </summary>
    [MustUseReturnValue] Response<GetResult<List<int>>> GetOrganizationalUnitIdsByStockOrganizationalUnit(
        GetOrganizationalUnitIdsByStockOrganizationalUnitRequest request);
    
    /// <summary>
    /// Gets the product metadata record scope related to the stock
    /// organizational unit of the specified organizational unit.
    /// </summary>
    /// <param name="request">Provides all paramenters to get the related stock metadata record scope.</param> 
    [MustUseReturnValue] Response<StockMetadataRecordDefinitionScope> GetStockMetadataRecordDefinitionScope(
	    GetStockMetadataRecordDefinitionScopeRequest request);

    /// <param name="request">Request parameters to use when getting stock metadata record definition scopes.</param>
    /// <returns>Stock metadata definition scopes for all organizational units in specified sales environment.</returns>
    [MustUseReturnValue] Response<IList<StockMetadataRecordDefinitionScope>> GetStockMetadataRecordDefinitionScopes(
	    GetStockMetadataRecordDefinitionScopesRequest request);
    
    /// <summary>
    /// The stock organizational unit id is wrapped in GetResult, so it is not guaranteed to be
    /// present.
    /// </summary>
    [MustUseReturnValue] Response<GetResult<int>> GetStockOrganizationalUnitId(
        GetStockOrganizationalUnitIdRequest request);
    
    /// <summary>
    /// Returns a ResponseList of keyed pairs instead of a Response. Pair each result with its input
    /// through the key.
    /// </summary>
    [MustUseReturnValue] ResponseList<KeyedResult<int, int>> GetStockOrganizationalUnitIdsByOrganizationalUnitIds(
	    GetStockOrganizationalUnitIdsByOrganizationalUnitIdsRequest request);
    
    /// <param name="request">Provides all parameters to get the related organizational units.</param> 
    [MustUseReturnValue]
    Response<List<OrganizationalUnit>> GetStockOrganizationalUnits(GetStockOrganizationalUnitsRequest request);

    /// <summary>
    /// Mapping entries between stock organizational units.
    /// </summary>
    [MustUseReturnValue] Response<IList<StockOrganizationalUnitMappingEntry>> GetStockOrganizationalUnitsMapping(
	    GetStockOrganizationalUnitsMappingRequest request);
    
    /// <summary>
    /// Plain stock setup read; the editable form comes from the next method.
    /// </summary>
    [MustUseReturnValue] Response<StockSetup> GetStockSetup(GetStockSetupRequest request);
    /// <summary>
    /// Edit model request, separate from the plain setup read above.
    /// </summary>
    [MustUseReturnValue] Response<StockSetupEditModel> GetStockSetupEditModel(GetStockSetupEditModelRequest request);
    
    /// <returns>An object holding a collection of stock setup overrides and another holding a collection of
    /// inherited stock setup overrides from organizational levels.</returns>
    [MustUseReturnValue] Response<GetResult<StockSetupOverrideInfo>> GetStockSetupOverride(
	    GetStockSetupOverrideRequest request);
    
    /// <param name="request">The organizational unit to get setup overrides for.</param>
    /// <returns>The defined organizational levels for the selected organizational unit.</returns>
    [MustUseReturnValue] Response<DefinedLevelsInfo> GetStockSetupOverridesDefinedLevels(
	    GetStockSetupOverridesDefinedLevelsRequest request);
    
    /// <summary>
    /// Clears an override, with no payload beyond Unit.
    /// </summary>
    [MustUseReturnValue] Response<Unit> ResetStockSetupOverride(ResetStockSetupOverrideCommand command);
    /// <summary>
    /// Unlike the override calls, this returns a dedicated result type.
    /// </summary>
    [MustUseReturnValue] Response<UpdateStockSetupResult> UpdateStockSetup(UpdateStockSetupCommand command);
    /// <summary>
    /// Writes an override; resetting goes through its own command.
    /// </summary>
    [MustUseReturnValue] Response<Unit> UpdateStockSetupOverride(UpdateStockSetupOverrideCommand command);
}
