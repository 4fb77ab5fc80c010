/*
 * Extends the synchronous EAV field client with Task-returning forms of create, list, type lookup
 * and update, using the same command and request types from the core EAV contract.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialEavFieldsApiServiceAsyncClient : IFinancialEavFieldsApiServiceClient
{
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<int>> CreateEavFieldAsync(CreateEavFieldCommand command);

    /// <summary>
    /// Fields come back as the IDataField interface type, not as the concrete EavField list that
    /// GetFinancialEavFields in the custom field client returns.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<IList<IDataField>>> GetEavFieldsAsync(GetEavFieldsRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<IList<EavFieldType>>> GetEavFieldTypesAsync(GetEavFieldTypesRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateEavFieldAsync(UpdateEavFieldCommand command);
}
