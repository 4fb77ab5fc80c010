/*
 * Synchronous feature contract serving as the base of the asynchronous client.
 * CreateFeatureGroup's Response carries an int, UpdateFeature and UpdateFeatureGroup carry Unit,
 * and GetAllFeatures returns an IList of Feature.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IFeatureApiServiceClient
    {
        [MustUseReturnValue]
        Response<int> CreateFeatureGroup(CreateFeatureGroupCommand command);

        [MustUseReturnValue]
        Response<IList<Feature>> GetAllFeatures(GetAllFeaturesRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateFeature(UpdateFeatureCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateFeatureGroup(UpdateFeatureGroupCommand command);
    }
}
