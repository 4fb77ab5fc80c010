/*
 * Result holding a nullable read-only list of EntityDescriptor items; it has no constructor, so
 * unlike the page results Items starts null.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetListSettingsListResult
    {
        public IReadOnlyList<EntityDescriptor>? Items { get; set; }
    }
}
