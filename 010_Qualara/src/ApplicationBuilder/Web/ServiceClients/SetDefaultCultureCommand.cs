/*
 * Sets the default culture by CultureName and returns a SetDefaultCultureResult, whose ResultCode
 * reports the outcome.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class SetDefaultCultureCommand : ICommandWithResult<SetDefaultCultureResult>
    {
        public required string CultureName { get; set; }
    }
}
