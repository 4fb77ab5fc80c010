/*
 * Organizational unit data implementing IOrganizationalUnit.
 */
using Qualara.Core.Contract.Api.OrganizationalUnits;
using System.Diagnostics;

namespace Qualara.Security.Web.ServiceClients
{
    [DebuggerDisplay("OrganizationalUnit Id={Id} DisplayName={DisplayName}")]
    public class OrganizationalUnit
        : IOrganizationalUnit
    {
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public bool IsArchived { get; set; }
        /// <summary>
        /// Parent holds the concrete type and ParentUnit the interface; they are separate
        /// auto-properties, so setting one leaves the other unchanged.
        /// </summary>
        public OrganizationalUnit Parent { get; set; }
        public IOrganizationalUnit ParentUnit { get; set; }
    }
}
