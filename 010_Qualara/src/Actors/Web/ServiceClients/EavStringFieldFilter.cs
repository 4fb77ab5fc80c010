/*
 * Applies a StringFilter to the EAV field with the given system name.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class EavStringFieldFilter
    {
        public string FieldSystemName { get; set; }

        public StringFilter Filter { get; set; }
    }
}
