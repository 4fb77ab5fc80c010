/*
 * Settings naming one organizational unit for created import entries and a list of units for
 * filtering matches. The constructor starts that list empty rather than null.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class ImportAccountingDraftAccountOuSettings
{
    public int CreateImportEntriesInOrganizationalUnitId { get; set; }
    public IList<int> FilterImportEntriesMatchesByOrganizationalUnitIds { get; set; }

    public ImportAccountingDraftAccountOuSettings()
    {
        // An empty list rather than null lets callers add unit ids straight away.
        FilterImportEntriesMatchesByOrganizationalUnitIds = new List<int>();
    }
}
