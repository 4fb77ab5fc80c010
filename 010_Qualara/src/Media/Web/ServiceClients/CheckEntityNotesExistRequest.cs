/*
 * Request naming the note owners to check; Owners is required, so an object initializer must set
 * it.
 */
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Media.Web.ServiceClients
{
    public class CheckEntityNotesExistRequest : IRequest
    {
        public required IList<EntityNoteOwnerDescriptor> Owners { get; set; }
    }
}
