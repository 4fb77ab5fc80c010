/*
 * Message announcing a registered service version: its name, the features it declares, their
 * dependencies and the added feature dependencies, as plain settable data.
 */
using Qualara.Core.Contract.Service.Messaging;
using Qualara.Core.Contract.Service.System;
using System.Collections.Generic;

namespace Qualara.Core.Contract.Service
{
    public class ServiceVersionRegistered : Message
    {
        public string ServiceName { get; set; }
        public IReadOnlyList<FeatureDescriptor> FeatureDescriptors { get; set; }
        public IReadOnlyList<Api.System.FeatureDependencies> FeatureDependencies { get; set; }
        public IReadOnlyList<Features.AddedFeatureDependencies> AddedFeatureDependencies { get; set; }
    }
}
