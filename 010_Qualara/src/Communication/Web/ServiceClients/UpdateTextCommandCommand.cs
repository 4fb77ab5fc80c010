/*
 * Carries per-culture content models for the text command with the given id. Both fields are
 * required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class UpdateTextCommandCommand : ICommand
    {
        public required List<TextSnippetResourceModel> ResourceModels { get; set; }
        public required int TextCommandId { get; set; }
    }
}
