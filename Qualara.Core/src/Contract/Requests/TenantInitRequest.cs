/*
 * Pairs a tenant descriptor with the names of the model initialisers to run for that tenant.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Contract.Requests
{
    public class TenantInitRequest
    {
        public TenantDescriptor TenantDescriptor { get; set; }
        public List<ModelInitName> ModelInitNames { get; set; }

        public TenantInitRequest()
        {
            // Starts with an empty list so callers can add names without a null check.
            // TenantDescriptor stays null until it is set.
            ModelInitNames = new List<ModelInitName>();
        }
    }
}
