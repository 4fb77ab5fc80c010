/*
 * A model update for a TextSnippet that removes one resource, identified by Id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class RemoveTextSnippetResourceModelUpdate : IModelUpdateContract<TextSnippet>
    {
        public required int Id { get; set; }
    }
}
