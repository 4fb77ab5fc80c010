/*
 * Declares features that the current feature depends on, any number per call.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Core.ServiceImpl.DependentFeatures
{
    public interface IDependenciesListBuilder
    {
        void DependsOn(params FeatureName[] dependencies);
    }
}
