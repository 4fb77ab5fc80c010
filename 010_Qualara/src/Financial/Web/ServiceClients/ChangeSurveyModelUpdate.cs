/*
 * Updates the actor, instance and submission time of a Survey; every payload is nullable, so null
 * can be sent for any of them.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSurveyModelUpdate : IModelUpdateContract<Survey>
    {
        public Optional<int?> ActorId { get; set; }

        public Optional<int?> InstanceId { get; set; }

        public Optional<DateTimeOffset?> SubmittedAt { get; set; }
    }
}
