/*
 * Actor email address with its Id, and the debugger shows that Id.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    [DebuggerDisplay("Email Id={Id}")]
    public class Email
    {
        public string Address { get; set; }

        /// <summary>
        /// Actor Email Id.
        /// </summary>
        public int Id { get; set; }
    }
}
