/*
 * Menu layout for one service, with an IsGlobal flag and a nullable UserId. It holds an
 * Identifier, an active flag, its item layouts and its user group links.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("MenuLayout Id={Id}")]
    public class MenuLayout
    {
        public int Id { get; set; }
        public string Identifier { get; set; }
        public bool IsActive { get; set; }
        public bool IsGlobal { get; set; }
        public IList<MenuItemLayout> MenuItemLayouts { get; set; }
        public string ServiceName { get; set; }
        public IList<MenuLayoutUserGroup> UserGroups { get; set; }
        public int? UserId { get; set; }

        public MenuLayout()
        {
            // Both lists start empty, so items and groups can be added to a new layout without
            // null checks.
            MenuItemLayouts = new List<MenuItemLayout>();
            UserGroups = new List<MenuLayoutUserGroup>();
        }
    }
}
