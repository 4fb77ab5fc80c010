/*
 * Holds the data contracts exchanged with the Insights service. They cover managing Power BI
 * reports, report preferences and integration settings, fetching report embed data and tokens,
 * sending or rejecting assistant chat messages, and unsettled customer amounts. Commands and
 * requests implement the core ICommand and IRequest markers. Results pair a result code with their
 * payload. Members marked required must be set in an object initializer, or the code does not
 * compile. Optional members may be left unset.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System;
using System.Collections.Generic;

namespace Qualara.Insights.Web.ServiceClients
{
    public class GetRefreshedPowerBiReportEmbedTokenRequest : IRequest
    {
        /// <summary>
        /// The unit id is Optional and may be omitted, while the report system name must always be
        /// supplied.
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }
        public required string PowerBiReportSystemName { get; set; }
    }

    /// <summary>
    /// Pattern holds the candidate name to check, and IdsToExclude optionally lists records to
    /// leave out of the comparison.
    /// </summary>
    public class IsPowerBiReportSystemNameUniqueRequest : IIsStringUniqueRequest, IHaveIdsToExcludeRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required string Pattern { get; set; }
    }

    [DebuggerDisplay("PowerBiIntegrationSettings Id={Id}")]
    public class PowerBiIntegrationSettings
    {
        /// <summary>
        /// Links the settings to an accounting metadata record, which must be given; tenant and
        /// workspace ids are nullable and may stay empty.
        /// </summary>
        public required int AccountingMetadataRecordId { get; set; }
        public int Id { get; set; }
        public Guid? TenantId { get; set; }
        public Guid? WorkspaceId { get; set; }
    }

    [DebuggerDisplay("PowerBiReport Id={Id} SystemName={SystemName}")]
    public class PowerBiReport
    {
        public required string DisplayName { get; set; }
        public int Id { get; set; }
        public List<PowerBiReportPreference> Preferences { get; set; }
        public required string SystemName { get; set; }
        /// <summary>
        /// Starts Preferences as an empty list, so a new report never has a null list unless one is
        /// assigned later.
        /// </summary>
        public PowerBiReport()
        {
            Preferences = new List<PowerBiReportPreference>();
        }
    }

    public class PowerBiReportEmbedData
    {
        public string EmbedToken { get; set; }
        public string EmbedUrl { get; set; }
        public string ReportId { get; set; }
        public string ReportPageId { get; set; }
    }

    public class PowerBiReportEmbedDataResult
    {
        public EntityDescriptor AccountingMetadataRecord { get; set; }
        public PowerBiReportEmbedData EmbedData { get; set; }
        public EntityDescriptor PowerBiReport { get; set; }
        public PowerBiReportEmbedDataResultCode ResultCode { get; set; }
    }

    public class PowerBiReportEmbedTokenResult
    {
        public PowerBiReportEmbedTokenResultCode ResultCode { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// Entries also starts empty; OverallEntryCount is nullable, so a page can be returned without
    /// a total count.
    /// </summary>
    public class PowerBiReportPagedResult : IPageResult<PowerBiReport>
    {
        public IList<PowerBiReport> Entries { get; set; }
        public int? OverallEntryCount { get; set; }
        public PowerBiReportPagedResult()
        {
            Entries = new List<PowerBiReport>();
        }
    }

    [DebuggerDisplay("PowerBiReportPreference Id={Id}")]
    public class PowerBiReportPreference
    {
        /// <summary>
        /// Holds both a PowerBiReport reference and a PowerBiReportId; only the accounting record
        /// id and the Guid report id are required.
        /// </summary>
        public required int AccountingMetadataRecordId { get; set; }
        public int Id { get; set; }
        public PowerBiReport PowerBiReport { get; set; }
        public int PowerBiReportId { get; set; }
        public required Guid ReportId { get; set; }
        public string ReportPageId { get; set; }
    }

    public class PowerBiReportSortInfo
    {
        public required PowerBiReportSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }

    /// <summary>
    /// Server report ids are Guids, whereas the embed data carries ReportId as a string, so the two
    /// need converting when compared.
    /// </summary>
    public class PowerBiServerReport
    {
        public string DisplayName { get; set; }
        public Guid Id { get; set; }
        public IReadOnlyList<PowerBiServerReportPage> Pages { get; set; }
    }

    public class PowerBiServerReportPage
    {
        public string DisplayName { get; set; }
        public string Id { get; set; }
    }

    public class PowerBiServerWorkspace
    {
        public string DisplayName { get; set; }
        public Guid Id { get; set; }
    }

    public class RejectAssistantProposalCommand : ICommand
    {
        public required int ChatId { get; set; }
        /// <summary>
        /// The chat id is required, while the rejection reason is Optional and may be left out.
        /// </summary>
        public Optional<string> Reason { get; set; }
    }

    public class RejectAssistantProposalResult
    {
        /// <summary>
        /// AssistantStepId is nullable, so a result can carry only its code with no step id.
        /// </summary>
        public int? AssistantStepId { get; set; }
        public RejectAssistantProposalResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// A single update entry for a report update command that names the preference to remove by its
    /// id.
    /// </summary>
    public class RemovePowerBiReportPreferenceModelUpdate : IModelUpdateContract<PowerBiReport>
    {
        public required int PreferenceId { get; set; }
    }

    public class SendAssistantChatMessageCommand : ICommand
    {
        public required int ChatId { get; set; }
        public required string Message { get; set; }
    }

    public class SendAssistantChatMessageResult
    {
        public int? AssistantStepId { get; set; }
        public SendAssistantChatMessageResultCode ResultCode { get; set; }
    }

    public class UnsettledCustomerLine
    {
        public required string Name { get; set; }
        public decimal UnsettledAmount { get; set; }
    }

    public class UpdatePowerBiIntegrationSettingsCommand : ICommand
    {
        public required int EntityId { get; set; }
        /// <summary>
        /// Updates are sent as a required list of model update entries applied to the entity given
        /// by EntityId.
        /// </summary>
        public required IList<IModelUpdateContract<PowerBiIntegrationSettings>> ModelUpdates { get; set; }
    }

    public class UpdatePowerBiReportCommand : ICommand
    {
        public required int EntityId { get; set; }
        public required IList<IModelUpdateContract<PowerBiReport>> ModelUpdates { get; set; }
    }
}
