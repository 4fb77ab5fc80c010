/*
 * Extends the synchronous product configuration client with Task-returning create, read and update
 * calls that keep the same command and request types.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialProductConfigurationApiServiceAsyncClient : IFinancialProductConfigurationApiServiceClient
{
    /// <summary>
    /// Creation returns a CreateResult, the read returns the FinancialProductConfiguration wrapped
    /// in GetResult, and the update returns Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<CreateResult>> CreateFinancialProductConfigurationAsync(CreateFinancialProductConfigurationCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GetResult<FinancialProductConfiguration>>> GetFinancialProductConfigurationAsync(
        GetFinancialProductConfigurationRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateFinancialProductConfigurationAsync(UpdateFinancialProductConfigurationCommand command);
}
