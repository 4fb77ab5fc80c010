/*
 * Synchronous culture client contract used as the base of the asynchronous one. Commands change
 * which cultures are active and which one is the default, and requests read all, active, named or
 * default cultures.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface ICultureApiServiceClient
    {
        [MustUseReturnValue]
        Response<ActivateCulturesResult> ActivateCultures(ActivateCulturesCommand command);

        [MustUseReturnValue]
        Response<DeactivateCulturesResult> DeactivateCultures(DeactivateCulturesCommand command);

        [MustUseReturnValue]
        Response<IList<Culture>> GetActiveCultures(GetActiveCulturesRequest request);

        /// <summary>
        /// Lookups by name and of the default culture return one Culture inside GetResult, unlike
        /// the list-returning reads.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<Culture>> GetCultureByName(GetCultureByNameRequest request);

        [MustUseReturnValue]
        Response<IList<Culture>> GetCultures(GetCulturesRequest request);

        [MustUseReturnValue]
        Response<GetResult<Culture>> GetDefaultCulture(GetDefaultCultureRequest request);

        [MustUseReturnValue]
        Response<SetDefaultCultureResult> SetDefaultCulture(SetDefaultCultureCommand command);
    }
}
