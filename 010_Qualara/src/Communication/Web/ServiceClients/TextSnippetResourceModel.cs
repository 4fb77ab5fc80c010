/*
 * The content of a text snippet in one culture, named by its culture name.
 */
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class TextSnippetResourceModel
    {
        public string Content { get; set; }
        public string CultureName { get; set; }
    }
}
