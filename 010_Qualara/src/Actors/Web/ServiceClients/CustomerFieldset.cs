/*
 * Holds a customer reference number for the actor customer fieldset with the given Id.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Shows the Id in the debugger's variable view.
    /// </summary>
    [DebuggerDisplay("CustomerFieldset Id={Id}")]
    public class CustomerFieldset
    {
        public string CustomerReferenceNumber { get; set; }

        /// <summary>
        /// Actor Customer Fieldset Id
        /// </summary>
        public int Id { get; set; }
    }
}
