/*
 * Command creating a text snippet in an organizational unit with a required content kind and
 * headline; as an ICommandWithResult<int> it declares an int result.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CreateTextSnippetCommand : ICommandWithResult<int>
{
	public required TextSnippetContentKind ContentKind { get; set; }

	public required string Headline { get; set; }

	public List<IModelUpdateContract<TextSnippet>> ModelUpdates { get; set; }

	public required int OrganizationalUnitId { get; set; }


	public CreateTextSnippetCommand()
	{
		// Empty by default, so ModelUpdates can be left out of an object initializer.
		ModelUpdates = [];
	}
}
