/*
 * Saved list settings. The record holds serialized content with its ContentId, plus a Kind, a
 * Scope, a global default flag, per organizational unit defaults, user group links, a Version
 * number and audit info. Each child link points back through its own ListSettings reference and
 * ListSettingsId.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("ListSettings Id={Id}")]
    public class ListSettings
    {
        /// <summary>
        /// Content and ContentId both refer to the content record, and this class does not tie them
        /// together.
        /// </summary>
        public ListSettingsContent Content { get; set; }
        public int ContentId { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public List<ListSettingsDefaultForOrganizationalUnit> DefaultForOrganizationalUnits { get; set; }
        public string DisplayValue { get; set; }
        public int Id { get; set; }
        public bool IsDefaultGlobally { get; set; }
        public ListSettingsKind Kind { get; set; }
        public ListSettingsScopeKind Scope { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
        public List<ListSettingsUserGroup> UserGroups { get; set; }
        public int Version { get; set; }
        public ListSettings()
        {
            // Both child lists start empty, so new settings can take units and groups without null
            // checks.
            DefaultForOrganizationalUnits = new List<ListSettingsDefaultForOrganizationalUnit>();
            UserGroups = new List<ListSettingsUserGroup>();
        }
    }
}
