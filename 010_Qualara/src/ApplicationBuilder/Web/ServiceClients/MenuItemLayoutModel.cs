/*
 * Tree form of a menu item. ChildMenuItemLayoutModels nests further models of the same type,
 * whereas MenuItemLayout stores parent links flat. RouteName names the item and the Optional
 * ParentRouteName names its parent.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class MenuItemLayoutModel
    {
        public Optional<IList<MenuItemLayoutModel>> ChildMenuItemLayoutModels { get; set; }
        public bool IsExpanded { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsStartup { get; set; }
        public bool IsVisible { get; set; }
        public int Order { get; set; }
        public Optional<string> ParentRouteName { get; set; }
        public string RouteName { get; set; }
    }
}
