/*
 * Model update for a Tenant that lists the feature ids to add; that list must be set at
 * initialization.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class AddTenantFeaturesModelUpdate : IModelUpdateContract<Tenant>
{
    #region Public Properties

    public required IList<int> FeatureIdsToAdd { get; set; }

    #endregion
}
