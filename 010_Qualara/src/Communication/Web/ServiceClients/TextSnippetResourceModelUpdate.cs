/*
 * A model update for a TextSnippet that sets the content for one culture. Both fields are
 * required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class TextSnippetResourceModelUpdate :IModelUpdateContract<TextSnippet>
    {
        public required string Content { get; set; }
        public required string CultureName { get; set; }
    }
}
