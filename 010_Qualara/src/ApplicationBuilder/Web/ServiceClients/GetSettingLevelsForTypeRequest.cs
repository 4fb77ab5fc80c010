/*
 * Asks for the setting levels of one type, given by system name, with an Optional-wrapped list of
 * external ids.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetSettingLevelsForTypeRequest : IRequest
    {
        public Optional<IList<int>> ExternalIds { get; set; }

        public required string TypeSystemName { get; set; }
    }
}
