/*
 * A localizable text snippet with a headline, a content kind, an order and an internal flag. Its
 * Content comes from a localized resource.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;
using System.Security.AccessControl;

namespace Qualara.Communication.Web.ServiceClients
{
    [DebuggerDisplay("TextSnippet Id={Id}")]
    public class TextSnippet : LocalizableBase<TextSnippetResource>
    {
        public string Content 
        {
            // Content has no setter. It reads the resource from GetLocalizedOrDefault, and the ?.
            // operator makes it null when that resource is null.
            get { return GetLocalizedOrDefault()?.Content; }
        }

        public TextSnippetContentKind ContentKind { get; set; }

        public string Headline { get; set; }

        public int Id { get; set; }

        public bool IsInternal { get; set; }

        public int Order { get; set; }
    }
}
