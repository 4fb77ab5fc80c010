/*
 * Looks up a help tag by its required system name.
 */
#nullable enable
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetHelpTagBySystemNameRequest : IRequest
    {
        public required string SystemName { get; set; }
    }
}
