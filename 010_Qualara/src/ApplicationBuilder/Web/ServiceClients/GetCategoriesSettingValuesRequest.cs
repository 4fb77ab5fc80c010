/*
 * Asks for the setting values of several categories at one level; both the category name list and
 * the LevelId are required, though the list may be empty.
 */
#nullable enable
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetCategoriesSettingValuesRequest : IRequest
    {
        public required List<CategorySettingsSystemNames> CategoriesSettingsSystemNames { get; set; }

        public required LevelId LevelId { get; set; }
    }
}
