using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Api.Optional;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// Content for the culture given by CultureName.
    /// </summary>
    public class TextSnippetResourceModel
    {
        public string Content { get; set; }
        public string CultureName { get; set; }
    }
}
