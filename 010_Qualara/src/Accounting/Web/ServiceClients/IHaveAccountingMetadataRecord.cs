/*
 * Lets a type expose a settable int MetadataRecordId through a shared interface.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IHaveAccountingMetadataRecord
    {
        int MetadataRecordId { get; set; }
    }
}
