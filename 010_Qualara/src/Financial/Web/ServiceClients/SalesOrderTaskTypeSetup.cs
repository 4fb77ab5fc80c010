/*
 * Setup for one task type, with a list of related task type setups that starts empty in the
 * constructor.
 */
using System.Diagnostics;
namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderTaskTypeSetup Id={Id}")]
    public class SalesOrderTaskTypeSetup
    {
        public int Id { get; set; }

        public IList<RelatedTaskTypeSetup> RelatedTaskTypes { get; set; }

        public int TaskTypeId { get; set; }

        public SalesOrderTaskTypeSetup()
        {
            RelatedTaskTypes = [];
        }
    }
}
