/*
 * Customer field system names: EAN for the EAN field and RequisitionNumber for the requisition
 * field.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class CustomerEavFieldNames
    {
        public const string EanFieldSystemName = "EAN";
        public const string RequisitionNumberFieldSystemName = "RequisitionNumber";
    }
}
