/*
 * One localized resource of a text snippet, holding its content text. TextSnippet.Content reads
 * from this type.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    [DebuggerDisplay("TextSnippetResource Id={Id}")]
    public class TextSnippetResource : ResourceBase<TextSnippetResource>
    {
        public string Content { get; set; }
    }
}
