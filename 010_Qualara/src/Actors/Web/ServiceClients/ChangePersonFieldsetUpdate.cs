using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing person fieldset.
    /// </summary>
    public class ChangePersonFieldsetUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Optional. The person's date of birth. If present, the value will be converted to UTC time.
        /// </summary>
        public Optional<DateTimeOffset?> BirthDateUtc { get; set; }

        /// <summary>
        /// Optional. The person's birth name.
        /// </summary>
        public Optional<string> BirthName { get; set; }

        /// <summary>
        /// Optional. The person's date of death. If present, the value will be converted to UTC time.
        /// </summary>
        public Optional<DateTimeOffset?> DeathDateUtc { get; set; }

        /// <summary>
        /// Optional. The person's first name.
        /// </summary>
        public Optional<string> FirstName { get; set; }

        /// <summary>
        /// Optional. The persons gender.
        /// </summary>
        public Optional<Gender?> GenderCode { get; set; }

        /// <summary>
        /// Optional. The person's initials.
        /// </summary>
        public Optional<string> Initials { get; set; }

        /// <summary>
        /// Optional. The person's last name.
        /// </summary>
        public Optional<string> LastName { get; set; }

        /// <summary>
        /// Optional. The person's last name's prefix.
        /// </summary>
        public Optional<string> LastNamePrefix { get; set; }

        /// <summary>
        /// Optional. The person's marital status.
        /// </summary>
        public Optional<MaritalStatus?> MaritalStatus { get; set; }

        /// <summary>
        /// Optional. The person's middle name.
        /// </summary>
        public Optional<string> MiddleName { get; set; }

        /// <summary>
        /// Optional. Provide a valid nationality id, to assign nationality.
        /// </summary>
        public Optional<int?> NationalityId { get; set; }

        /// <summary>
        /// Optional. The person's occupation.
        /// </summary>
        public Optional<string> Occupation { get; set; }

        /// <summary>
        /// Optional. The person's state (i.e. alive or dead).
        /// </summary>
        public Optional<PersonState?> PersonState { get; set; }

        /// <summary>
        /// Optional. The short tag for the person.
        /// </summary>
        public Optional<string> Salutation { get; set; }

        /// <summary>
        /// Optional. The person's SSN.
        /// </summary>
        public Optional<string> Ssn { get; set; }

        /// <summary>
        /// Optional. The person's title.
        /// </summary>
        public Optional<string> Title { get; set; }
    }
}
