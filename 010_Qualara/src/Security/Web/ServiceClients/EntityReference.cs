/*
 * Identifies an entity by external id plus entity type system name, the pair that the requests and
 * commands here pass around.
 */
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// The debugger label Id shows the ExternalId value.
    /// </summary>
    [DebuggerDisplay("EntityReference: Id={ExternalId} Type={TypeSystemName}")]
    public class EntityReference
    {
        public int ExternalId
        {
            get;
            set;
        }

        public string TypeSystemName
        {
            get;
            set;
        }
    }
}
