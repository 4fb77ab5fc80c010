/*
 * Address entry with an integer Id and nullable text; the debugger display shows only Id.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Metadata;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    [DebuggerDisplay("WebAddress Id={Id}")]
    public class WebAddress
    {
        public string? Address { get; set; }
        public int Id { get; set; }
    }
}
