/*
 * Collects the features one feature depends on into a set. A single call that repeats a name is
 * rejected, while repeats across separate calls are silently merged by the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Extensions;

namespace Qualara.Core.ServiceImpl.DependentFeatures
{
    public class DependenciesListBuilder : IDependenciesListBuilder
    {
        private readonly HashSet<FeatureName> _dependencies = new HashSet<FeatureName>();

        public void DependsOn(params FeatureName[] dependencies)
        {
            // Grouping counts distinct names, so fewer groups than items means a duplicate: for
            // example, [A, B, A] gives 2 groups for 3 items.
            if (dependencies.GroupBy(x => x).Count() < dependencies.Length)
            {
                throw new InvalidOperationException("Dependencies list contains duplicates");
            }
            
            _dependencies.AddRange(dependencies);
        }

        public IReadOnlyList<FeatureName> GetDependencies() => _dependencies.ToList();
    }
}
