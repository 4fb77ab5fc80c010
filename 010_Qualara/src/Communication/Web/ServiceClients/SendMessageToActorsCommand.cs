/*
 * Sends one message text to the actors selected by a filter, in the form chosen by MessageKind,
 * with an optional email subject. The result counts the actors and may carry a session id. Each
 * failure record names one actor and may hold an error kind and a requisition error.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SendMessageToActorsCommand : ICommand
    {
        public required ActorFilter ActorsFilter { get; set; }

        public Optional<string> EmailSubject { get; set; }

        public required string Message { get; set; }

        public required SendMessageToActorsKind MessageKind { get; set; }
    }

    public class SendMessageToActorsResult
    {
        public int ActorsCount { get; set; }
        public SendMessageToActorsResultKind Kind { get; set; }
        public Guid? SessionId { get; set; }
    }


    public class SendMessageToActorFailure
    {
        public string ActorFullName { get; set; }
        public int ActorId { get; set; }
        public SendMessageToActorResultKind? ErrorResultKind { get; set; }
        public string RequisitionError { get; set; }
    }
}
