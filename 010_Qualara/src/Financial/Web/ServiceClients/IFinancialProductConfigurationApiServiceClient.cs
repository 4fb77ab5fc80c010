/*
 * Declares blocking create, read and update calls for a FinancialProductConfiguration, each
 * returning its outcome inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialProductConfigurationApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<CreateResult> CreateFinancialProductConfiguration(CreateFinancialProductConfigurationCommand command);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<GetResult<FinancialProductConfiguration>> GetFinancialProductConfiguration(GetFinancialProductConfigurationRequest request);

    /// <summary>
    /// The update returns Unit, so the Response is the only indication of whether the change went
    /// through.
    /// </summary>
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> UpdateFinancialProductConfiguration(UpdateFinancialProductConfigurationCommand command);
}
