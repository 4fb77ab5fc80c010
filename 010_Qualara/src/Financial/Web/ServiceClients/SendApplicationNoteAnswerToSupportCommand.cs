/*
 * Sends an HTML answer for one application note to support; both the note id and the body are
 * required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SendApplicationNoteAnswerToSupportCommand : ICommand
{
    public required int ApplicationNoteId
    {
        get;
        set;
    }
    public required string HtmlBody
    {
        get;
        set;
    }
}
