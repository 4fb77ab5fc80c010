/*
 * Generic wrapper holding one settable Value, which the debugger displays as Value= followed by
 * that value.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("Value={Value}")]
    public class OverridenValue<T>
    {
        public T Value { get; set; }
    }
}
