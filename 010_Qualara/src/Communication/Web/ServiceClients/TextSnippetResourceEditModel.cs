/*
 * Edit model that pairs a text snippet with its list of resources and an id.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class TextSnippetResourceEditModel
    {
        public TextSnippet Entity { get; set; }
        public List<TextSnippetResource> EntityResources { get; set; }

        public int Id { get; set; }

        public TextSnippetResourceEditModel()
        {
            // EntityResources starts as an empty list, not null.
            EntityResources = new List<TextSnippetResource>();
        }
    }
}
