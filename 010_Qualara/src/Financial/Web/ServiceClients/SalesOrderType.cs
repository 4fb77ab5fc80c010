/*
 * Defines a sales order type. It holds defaults for action code, customer, report, task type and
 * organizational units, along with its fields and edit layouts, allowed task types, discount and
 * click-and-collect flags, and the message settings used when an order is done. AllowedTaskTypes
 * is required, while the other three lists start empty in the constructor. Small companion classes
 * for those records share the file.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderType Id={Id} SystemName={SystemName}")]
    public class SalesOrderType
    {
        public required IList<SalesOrderTypeAllowedTaskType> AllowedTaskTypes { get; set; }

        public ActionCode? DefaultActionCode { get; set; }

        public int? DefaultActionCodeId { get; set; }

        public int? DefaultCustomerId { get; set; }

        public IList<SalesOrderTypeDefaultForOrganizationalUnitRecord> DefaultOrganizationalUnitRecords { get; set; }

        public int? DefaultReportId { get; set; }

        /// <summary>
        /// IsTaskTypeRequired and DefaultTaskTypeId are independent; a type can require a task type
        /// yet have no default.
        /// </summary>
        public int? DefaultTaskTypeId { get; set; }

        public string? DisplayName { get; set; }

        public IList<SalesOrderTypeField> Fields { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// IsDefault and IsSystem are plain flags; nothing here limits how many types carry them.
        /// </summary>
        public bool IsDefault { get; set; }

        public bool IsSystem { get; set; }

        public bool IsTaskTypeRequired { get; set; }

        public IList<SalesOrderEditLayout> Layouts { get; set; }

        /// <summary>
        /// OnDoneMessage uses SalesOrderTypeCommunicationSettings, whose three members match those
        /// of SalesOrderTypeOnDoneMessageUpdate.
        /// </summary>
        public SalesOrderTypeCommunicationSettings? OnDoneMessage { get; set; }

        public int Order { get; set; }

        public bool PreventAutomaticDiscounts { get; set; }

        public bool PreventManualDiscounts { get; set; }

        public bool SupportsClickAndCollect { get; set; }

        public string? SystemName { get; set; }

        public SalesOrderType()
        {
            DefaultOrganizationalUnitRecords = [];
            Fields = [];
            Layouts = [];
        }
    }

    public class SalesOrderTypeAllowedTaskType
    {
        public int Id { get; set; }

        public int SalesOrderTypeId { get; set; }

        public required int TaskTypeId { get; set; }
    }

    public class SalesOrderTypeCommunicationSettings
    {
        public string? EmailSubject { get; set; }

        public string? Message { get; set; }

        public bool ShouldShowCompleteDialog { get; set; }
    }

    [DebuggerDisplay("SalesOrderTypeDefaultForOrganizationalUnitRecord Id={Id}")]
    public class SalesOrderTypeDefaultForOrganizationalUnitRecord
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// OrganizationalUnitId must be set in every initializer; the back reference to the type is
        /// optional.
        /// </summary>
        public required int OrganizationalUnitId { get; set; }

        public SalesOrderType? SalesOrderType { get; set; }
    }

    public class SalesOrderTypeDefinedLayoutKinds
    {
        public IReadOnlyList<SalesOrderEditLayoutKind>? LayoutKinds { get; set; }
    }
}
