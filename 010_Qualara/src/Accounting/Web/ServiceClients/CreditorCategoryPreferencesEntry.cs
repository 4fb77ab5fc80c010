/*
 * Associates one set of creditor category preferences with the list of organizational unit ids it
 * applies to.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreditorCategoryPreferencesEntry
{
    public IReadOnlyList<int> OrganizationalUnitIds { get; set; }

    public CreditorCategoryPreferences Preferences { get; set; }
}
