/*
 * Refers to a voucher by its number and an attachment string.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models
{
    public class EconomicVoucherReference : EconomicEntity
    {
        public int VoucherNumber { get; set; }

        public string Attachment { get; set; }

        /// <summary>
        /// This is left out of JSON and derived instead. For example, an Attachment of "a/b" gives
        /// "a/b/file", and a null Attachment gives null.
        /// </summary>
        [JsonIgnore]
        public string AttachmentFileUrl => Attachment == null ? null : $"{Attachment}/file";
    }
}
