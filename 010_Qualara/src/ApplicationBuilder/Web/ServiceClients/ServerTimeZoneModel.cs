/*
 * Gives the server time zone twice, once as an IANA id and once as a Windows id.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class ServerTimeZoneModel
    {
        public string IanaTimezoneId { get; set; }
        public string WindowsTimezoneId { get; set; }
    }
}
