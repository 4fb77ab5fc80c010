/*
 * Flat stored form of one menu item in a layout. MenuLayoutId names the owning layout, ParentId
 * and ParentRouteName place the item under a parent, Order holds its position, and four flags set
 * how it is shown.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("MenuItemLayout Id={Id}")]
    public class MenuItemLayout
    {
        public int Id { get; set; }
        public bool IsExpanded { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsStartup { get; set; }
        public bool IsVisible { get; set; }
        public int MenuLayoutId { get; set; }
        public int Order { get; set; }
        public int? ParentId { get; set; }
        public string ParentRouteName { get; set; }
        public string RouteName { get; set; }
    }
}
