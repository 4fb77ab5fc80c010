/*
 * Options for the web shop category import: target web shop name, search tag type display name,
 * and whether categories map to search tags.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.WebShopCategoriesImportAction
{
    public class WebShopCategoryImportOptions : BaseOleDbImportOptions
    {
        public bool MapToSearchTag;
        public string? SearchTagTypeDisplayName;
        public string? WebShopName;

        public WebShopCategoryImportOptions()
        {
        }

        /// <summary>
        /// Passes the model on to the base options; the parameterless constructor leaves it unset.
        /// </summary>
        public WebShopCategoryImportOptions(Model? model) : base(model)
        {
        }
    }
}
