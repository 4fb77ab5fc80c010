/*
 * Describes a change to an EntityNote through three Optional fields; Date wraps a nullable
 * DateTimeOffset, so its inner value may itself be null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System;

namespace Qualara.Media.Web.ServiceClients
{
    public class ChangeEntityNoteModelUpdate : IModelUpdateContract<EntityNote>
    {
        public Optional<DateTimeOffset?> Date { get; set; }
        public Optional<string> Note { get; set; }
        public Optional<string> Subject { get; set; }
    }
}
