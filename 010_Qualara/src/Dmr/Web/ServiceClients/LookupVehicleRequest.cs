/*
 * Holds three vehicle lookup criteria, Pattern, RegistrationNumber and Vin, each wrapped in
 * Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Dmr.Web.ServiceClients
{
    public class LookupVehicleRequest : IRequest
    {
        public Optional<string> Pattern { get; set; }
        public Optional<string> RegistrationNumber { get; set; }
        public Optional<string> Vin { get; set; }
    }
}
