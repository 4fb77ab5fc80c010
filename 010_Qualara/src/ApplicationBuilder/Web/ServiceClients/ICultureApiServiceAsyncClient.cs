/*
 * Asynchronous culture client extending the synchronous one, so implementers provide both forms,
 * and each method returns in a Task the Response type of its synchronous counterpart. Activation,
 * deactivation and setting the default take Commands with their own result types. Reads return
 * either a list of Culture or a GetResult holding one culture.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface ICultureApiServiceAsyncClient : ICultureApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<ActivateCulturesResult>> ActivateCulturesAsync(ActivateCulturesCommand command);

        [MustUseReturnValue]
        Task<Response<DeactivateCulturesResult>> DeactivateCulturesAsync(DeactivateCulturesCommand command);

        /// <summary>
        /// Active cultures and all cultures both come back as IList&lt;Culture&gt;, while the
        /// by-name and default lookups return a single GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<Culture>>> GetActiveCulturesAsync(GetActiveCulturesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<Culture>>> GetCultureByNameAsync(GetCultureByNameRequest request);

        [MustUseReturnValue]
        Task<Response<IList<Culture>>> GetCulturesAsync(GetCulturesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<Culture>>> GetDefaultCultureAsync(GetDefaultCultureRequest request);

        [MustUseReturnValue]
        Task<Response<SetDefaultCultureResult>> SetDefaultCultureAsync(SetDefaultCultureCommand command);
    }
}
