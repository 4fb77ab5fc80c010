/*
 * One preferences level of a tag for an organizational unit, holding a list of report preferences.
 * The constructor creates that list empty.
 */
namespace Qualara.Reports.Web.ServiceClients;

using System.Collections.Generic;
using System.Diagnostics;

[DebuggerDisplay("TagReportPreferencesLevel Id={Id}")]
public class TagReportPreferencesLevel
{
    public int Id { get; set; }

    public int OrganizationalUnitId { get; set; }

    public List<TagReportPreferences> Preferences { get; set; }

    public Tag Tag { get; set; }

    public int TagId { get; set; }

    public TagReportPreferencesLevel()
    {
        this.Preferences = new List<TagReportPreferences>();
    }
}
