/*
 * A report tag with a system name, ordering, optional parent, preference levels and localized
 * resources. DisplayName is not stored: it is read from the resource picked by
 * GetLocalizedOrDefault. The constructor creates PreferencesLevels and TagResources empty.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Localization;
    using Qualara.Core.Contract.Api.Requests;
    using System.Collections.Generic;
    using System.Diagnostics;

    [DebuggerDisplay("Tag Id={Id} SystemName={SystemName}")]
    public class Tag : LocalizableBase<TagResource>
    {
        public bool AllowChangeQuantityOnSimplePreferencesPrint { get; set; }

        public string DisplayName
        {
            get
            {
                // The null-conditional returns null when no localized or default resource is
                // found, so callers must allow a null display name.
                return this.GetLocalizedOrDefault()?.DisplayName;
            }
        }

        public int Id { get; set; }

        public bool IsSystem { get; set; }

        public int Order { get; set; }

        public Tag Parent { get; set; }

        public List<TagReportPreferencesLevel> PreferencesLevels { get; set; }

        public string SystemName { get; set; }

        public IList<TagResource> TagResources { get; set; }

        public Tag()
        {
            this.PreferencesLevels = new List<TagReportPreferencesLevel>();
            this.TagResources = new List<TagResource>();
        }
    }
}
