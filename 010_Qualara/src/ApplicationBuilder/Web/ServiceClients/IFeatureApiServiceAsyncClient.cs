/*
 * Asynchronous feature client extending the synchronous one, so implementers provide both forms.
 * Creating a feature group returns an int in the Response, updates return Unit, and
 * GetAllFeaturesAsync returns a list of Feature.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IFeatureApiServiceAsyncClient : IFeatureApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateFeatureGroupAsync(CreateFeatureGroupCommand command);

        [MustUseReturnValue]
        Task<Response<IList<Feature>>> GetAllFeaturesAsync(GetAllFeaturesRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateFeatureAsync(UpdateFeatureCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateFeatureGroupAsync(UpdateFeatureGroupCommand command);
    }
}
