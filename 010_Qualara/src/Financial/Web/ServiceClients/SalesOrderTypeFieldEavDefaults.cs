/*
 * Default values for an EAV field; only a nullable boolean default exists.
 */
using System.Diagnostics;
namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderTypeFieldEavDefaults Id={Id}")]
    public class SalesOrderTypeFieldEavDefaults
    {
        public bool? BooleanValue { get; set; }

        public int Id { get; set; }
    }
}
