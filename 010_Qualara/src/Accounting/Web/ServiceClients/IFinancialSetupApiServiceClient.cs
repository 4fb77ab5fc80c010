/*
 * Declares the client contract for financial setups: reading one by organization unit, reading
 * several keyed by int, fetching an edit model, updating a setup and verifying Seldatix settings.
 * IFinancialSetupApiServiceAsyncClient inherits the blocking interface and adds a Task-returning
 * twin of each method, so its implementers supply both.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IFinancialSetupApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<FinancialSetup>> GetFinancialSetupByOrganizationUnit(GetFinancialSetupByOrganizationUnitRequest request);

    /// <summary>
    /// The batch read returns a ResponseList of KeyedResult&lt;int, FinancialSetup&gt; rather than
    /// a Response, unlike the single-unit read above it.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, FinancialSetup>> GetFinancialSetupsByOrganizationUnits(GetFinancialSetupsByOrganizationUnitsRequest request);

    [MustUseReturnValue]
    Response<FinancialSetupsEditModel> GetFinancialSetupsEditModel(GetFinancialSetupsEditModelRequest request);

    /// <summary>
    /// The update returns only Unit. VerifyAccountingSeldatixSettings is also sent as a Command,
    /// but it returns a SeldatixSettingsVerificationResult.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateFinancialSetup(UpdateFinancialSetupCommand command);

    [MustUseReturnValue]
    Response<SeldatixSettingsVerificationResult> VerifyAccountingSeldatixSettings(VerifyAccountingSeldatixSettingsCommand command);
}

public interface IFinancialSetupApiServiceAsyncClient : IFinancialSetupApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetResult<FinancialSetup>>> GetFinancialSetupByOrganizationUnitAsync(GetFinancialSetupByOrganizationUnitRequest request);

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, FinancialSetup>>> GetFinancialSetupsByOrganizationUnitsAsync(GetFinancialSetupsByOrganizationUnitsRequest request);

    [MustUseReturnValue]
    Task<Response<FinancialSetupsEditModel>> GetFinancialSetupsEditModelAsync(GetFinancialSetupsEditModelRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateFinancialSetupAsync(UpdateFinancialSetupCommand command);

    [MustUseReturnValue]
    Task<Response<SeldatixSettingsVerificationResult>> VerifyAccountingSeldatixSettingsAsync(VerifyAccountingSeldatixSettingsCommand command);
}
