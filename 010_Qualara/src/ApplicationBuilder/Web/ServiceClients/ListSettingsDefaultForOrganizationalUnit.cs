/*
 * Marks a ListSettings as the default for one organizational unit, holding both a ListSettings
 * reference and a ListSettingsId.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("ListSettingsDefaultForOrganizationalUnit Id={Id}")]
    public class ListSettingsDefaultForOrganizationalUnit
    {
        public int Id { get; set; }
        public ListSettings ListSettings { get; set; }
        /// <summary>
        /// Nullable, so a link can exist without a settings id set.
        /// </summary>
        public int? ListSettingsId { get; set; }
        public int OrganizationalUnitId { get; set; }
    }
}
