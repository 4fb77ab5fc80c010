using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Account.
    /// </summary>
    public interface IAccount : IPolymorphicModel
    {
        /// <summary>
        /// Account kind.
        /// </summary>
        AccountKind AccountKind { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        string? Description { get; set; }

        /// <summary>
        /// Display name.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Guidance parameters.
        /// </summary>
        AccountGuidance? Guidance { get; set; }

        /// <summary>
        /// Id.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Indicates whether an account is marked as deleted.
        /// </summary>
        bool IsDeleted { get; set; }

        /// <summary>
        /// Metadata record id.
        /// </summary>
        int MetadataRecordId { get; set; }

        /// <summary>
        /// Account number.
        /// </summary>
        int Number { get; set; }

        /// <summary>
        /// Standard account.
        /// </summary>
        StandardAccount? StandardAccount { get; set; }

        /// <summary>
        /// Standard account id. Identification of the account based on the template of the chart of accounts used to bootstrap the configuration of accounting in the app.
        /// </summary>
        int? StandardAccountId { get; set; }

        /// <summary>
        /// Standard account sync info.
        /// </summary>
        StandardAccountSyncInfo? StandardAccountSyncInfo { get; set; }

        /// <summary>
        /// Determines if page breaks are applied to documents (such as drafts).
        /// </summary>
        bool UsePageBreak { get; set; }
    }
}
