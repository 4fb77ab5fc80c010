/*
 * Binds a single-byte hot key code to one report by its id.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;

    public class ReportHotKey
    {
        public byte HotKeyCode { get; set; }
        public int ReportId { get; set; }
    }
}
