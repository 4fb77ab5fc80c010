/*
 * Carries the SetDefaultCultureResultCode that answers a SetDefaultCultureCommand.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class SetDefaultCultureResult
    {
        public SetDefaultCultureResultCode ResultCode { get; set; }
    }
}
