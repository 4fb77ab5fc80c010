/*
 * Command creating a text command with a required content kind, headline and list of resource
 * models.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CreateTextCommandCommand : ICommand
{
	public required TextSnippetContentKind ContentKind { get; set; }

	public required string Headline { get; set; }

	public required List<TextSnippetResourceModel> ResourceModels { get; set; }
}
