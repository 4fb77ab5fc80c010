/*
 * Model update for a text snippet with an Optional content kind and headline, neither required at
 * construction.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class ChangeTextSnippetModelUpdate : IModelUpdateContract<TextSnippet>
{
	public Optional<TextSnippetContentKind> ContentKind { get; set; }

	public Optional<string> Headline { get; set; }
}
