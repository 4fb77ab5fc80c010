using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing organization fieldset.
    /// </summary>
    public class ChangeOrganizationFieldsetUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Optional. The organization's dissolved date. If present, the value will be converted to UTC time.
        /// </summary>
        public Optional<DateTimeOffset?> DissolvedDateUtc { get; set; }

        /// <summary>
        /// Optional. The organization's e-mail signature.
        /// </summary>
        public Optional<string> EmailSignature { get; set; }

        /// <summary>
        /// Optional. The organizations's established date value. If present, the value will be converted to UTC time.
        /// </summary>
        public Optional<DateTimeOffset?> EstablishedDateUtc { get; set; }

        /// <summary>
        /// Optional. The organization's financial institute identifier.
        /// </summary>
        public Optional<string> FiIdentifier { get; set; }

        /// <summary>
        /// Optional. The organization's legal classification code.
        /// </summary>
        public Optional<string> LegalClassificationCode { get; set; }

        /// <summary>
        /// Optional. The organization's identifier.
        /// </summary>
        public Optional<string> OrganizationalIdentifier { get; set; }

        /// <summary>
        /// Optional. The organization's unit identifier.
        /// </summary>
        public Optional<string> OrganizationalUnitIdentifier { get; set; }

        /// <summary>
        /// Optional. The organization's name.
        /// </summary>
        public Optional<string> OrganizationName { get; set; }

        /// <summary>
        /// Optional. The organization's bottom text appearing on the receipt.
        /// </summary>
        public Optional<string> ReceiptBottomText { get; set; }

        /// <summary>
        /// Optional. The organization's SMS signature.
        /// </summary>
        public Optional<string> SmsSignature { get; set; }

        /// <summary>
        /// Optional. The organization's value added tax tax registration identifier.
        /// </summary>
        public Optional<string> VATTaxRegistrationIdentifier { get; set; }
    }
}
