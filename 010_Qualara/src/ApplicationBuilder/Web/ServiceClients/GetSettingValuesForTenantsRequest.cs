/*
 * Asks for the values of the named settings in one category across several tenant-and-level pairs;
 * all three inputs are required, though both lists may be empty.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingValuesForTenantsRequest : IRequest
    {
        public required string CategorySystemName { get; set; }

        public required List<string> SettingSystemNames { get; set; }

        public required IList<TenantAndLevel> TenantAndLevelDescriptors { get; set; }
    }
}
