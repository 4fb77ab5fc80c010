/*
 * A phone number to text, with an actor id that may be null.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public class SmsActorPhoneDescriptor
    {
        public int? ActorId { get; set; }
        public string PhoneNumber { get; set; }
    }
}
