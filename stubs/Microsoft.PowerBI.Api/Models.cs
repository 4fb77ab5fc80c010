// Stand-in for Microsoft.PowerBI.Api (not served): the request/response shapes of the Power BI REST API the SyncTool uses.
using System.Text.Json.Serialization;
using Microsoft.PowerBI.Api.Extensions;

namespace Microsoft.PowerBI.Api.Models
{
    public class Group
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public bool? IsOnDedicatedCapacity { get; set; }
        public Guid? CapacityId { get; set; }
    }

    public class Groups { public IList<Group> Value { get; set; } = new List<Group>(); }

    public class GroupCreationRequest
    {
        public GroupCreationRequest() { }
        public GroupCreationRequest(string name) => Name = name;
        public string? Name { get; set; }
    }

    public enum GroupUserAccessRight { None, Member, Admin, Contributor, Viewer }

    public enum PrincipalType { None, User, Group, App }

    public class GroupUser
    {
        public GroupUserAccessRight GroupUserAccessRight { get; set; }
        public string? EmailAddress { get; set; }
        public string? DisplayName { get; set; }
        public string? Identifier { get; set; }
        public PrincipalType? PrincipalType { get; set; }
    }

    public class AssignToCapacityRequest
    {
        public AssignToCapacityRequest() { }
        public AssignToCapacityRequest(Guid capacityId) => CapacityId = capacityId;
        public Guid CapacityId { get; set; }
    }

    public class Dataset
    {
        public string Id { get; set; } = "";
        public string? Name { get; set; }
        public string? ConfiguredBy { get; set; }
        public bool? IsRefreshable { get; set; }
        public bool? IsEffectiveIdentityRequired { get; set; }
        public bool? IsEffectiveIdentityRolesRequired { get; set; }
    }

    public class Report
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string DatasetId { get; set; } = "";
        public string? WebUrl { get; set; }
    }

    public class Reports { public IList<Report> Value { get; set; } = new List<Report>(); }

    public class Page
    {
        /// <summary>The page's internal name, which an export names.</summary>
        public string Name { get; set; } = "";
        public string? DisplayName { get; set; }
        public int? Order { get; set; }
    }

    public class Pages { public IList<Page> Value { get; set; } = new List<Page>(); }

    public enum FileFormat { PDF, PPTX, PNG, XLSX, DOCX, CSV, XML, MHTML, IMAGE, ACCESSIBLEPDF }

    public class EffectiveIdentity
    {
        public EffectiveIdentity() { }

        public EffectiveIdentity(string username, IList<string>? reports = null, IList<string>? datasets = null, IList<string>? roles = null, string? customData = null)
        {
            Username = username;
            Reports = reports;
            Datasets = datasets;
            Roles = roles;
            CustomData = customData;
        }

        public string? Username { get; set; }
        public IList<string>? Reports { get; set; }
        public IList<string>? Datasets { get; set; }
        public IList<string>? Roles { get; set; }
        public string? CustomData { get; set; }
    }

    public class ExportReportSettings
    {
        public string? Locale { get; set; }
        public bool? IncludeHiddenPages { get; set; }
    }

    public class ExportReportPage
    {
        public ExportReportPage() { }
        public ExportReportPage(string pageName) => PageName = pageName;
        public string? PageName { get; set; }
    }

    public class ExportFilter
    {
        public ExportFilter() { }
        public ExportFilter(string filter) => Filter = filter;
        public string? Filter { get; set; }
    }

    public class PowerBIReportExportConfiguration
    {
        public ExportReportSettings? Settings { get; set; }
        public IList<ExportReportPage>? Pages { get; set; }
        public IList<ExportFilter>? ReportLevelFilters { get; set; }
        public IList<EffectiveIdentity>? Identities { get; set; }
    }

    public class ExportReportRequest
    {
        public ExportReportRequest() { }

        public ExportReportRequest(FileFormat format, PowerBIReportExportConfiguration? powerBIReportConfiguration = null)
        {
            Format = format;
            PowerBIReportConfiguration = powerBIReportConfiguration;
        }

        public FileFormat Format { get; set; }
        public PowerBIReportExportConfiguration? PowerBIReportConfiguration { get; set; }
    }

    public enum ExportState { Undefined, NotStarted, Running, Succeeded, Failed }

    public class Export
    {
        public string Id { get; set; } = "";
        public ExportState Status { get; set; }
        public int PercentComplete { get; set; }
        public string? ReportName { get; set; }
        public string? ResourceFileExtension { get; set; }
    }

    public class Datasets { public IList<Dataset> Value { get; set; } = new List<Dataset>(); }

    public enum NotifyOption { NoNotification, MailOnFailure, MailOnCompletion }

    public enum DatasetRefreshType { Full, ClearValues, Calculate, DataOnly, Automatic, Defragment }

    public class DatasetRefreshRequest
    {
        public DatasetRefreshRequest() { }
        public DatasetRefreshRequest(NotifyOption? notifyOption = null, DatasetRefreshType? type = null)
        {
            NotifyOption = notifyOption;
            Type = type;
        }
        public NotifyOption? NotifyOption { get; set; }
        public DatasetRefreshType? Type { get; set; }
    }

    /// <summary>One entry of a dataset's refresh history; Status is "Unknown" (running), "Completed", "Failed" or "Disabled".</summary>
    public class Refresh
    {
        public string? RequestId { get; set; }
        public string? RefreshType { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public string? Status { get; set; }
        public string? ServiceExceptionJson { get; set; }
    }

    public class Refreshes { public IList<Refresh> Value { get; set; } = new List<Refresh>(); }

    /// <summary>What an import does when the workspace already holds one of the name ("Abort", "CreateOrOverwrite", …).</summary>
    public readonly struct ImportConflictHandlerMode
    {
        private readonly string _value;
        private ImportConflictHandlerMode(string value) => _value = value;
        public static readonly ImportConflictHandlerMode Abort = new("Abort");
        public static readonly ImportConflictHandlerMode CreateOrOverwrite = new("CreateOrOverwrite");
        public static readonly ImportConflictHandlerMode Ignore = new("Ignore");
        public static readonly ImportConflictHandlerMode Overwrite = new("Overwrite");
        public static explicit operator ImportConflictHandlerMode(string value) => new(value);
        public static implicit operator string(ImportConflictHandlerMode mode) => mode._value ?? "Abort";
        public override string ToString() => this;
    }

    public class Import
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? ImportState { get; set; }
        public IList<Dataset>? Datasets { get; set; }
    }

    public class UpdateMashupParameterDetails
    {
        public string? Name { get; set; }
        public string? NewValue { get; set; }
    }

    public class UpdateMashupParametersRequest
    {
        public UpdateMashupParametersRequest() { }
        public UpdateMashupParametersRequest(IList<UpdateMashupParameterDetails> updateDetails) => UpdateDetails = updateDetails;
        public IList<UpdateMashupParameterDetails> UpdateDetails { get; set; } = new List<UpdateMashupParameterDetails>();
    }

    public class Datasource
    {
        public string? DatasourceType { get; set; }
        public Guid? DatasourceId { get; set; }
        public Guid? GatewayId { get; set; }
    }

    public class Datasources { public IList<Datasource> Value { get; set; } = new List<Datasource>(); }

    public class GatewayPublicKey
    {
        public string? Exponent { get; set; }
        public string? Modulus { get; set; }
    }

    public class Gateway
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public GatewayPublicKey? PublicKey { get; set; }
    }

    public enum PrivacyLevel { None, Public, Organizational, Private }

    public enum EncryptedConnection { Encrypted, NotEncrypted }

    /// <summary>Credentials of a datasource; <see cref="CredentialData"/> is the JSON the service expects.</summary>
    public class CredentialDetails
    {
        public CredentialDetails() { }

        public CredentialDetails(Credentials.CredentialsBase credentials, PrivacyLevel privacyLevel, EncryptedConnection encryptedConnection, IEncryptor? encryptor = null)
        {
            CredentialType = credentials.CredentialType;
            Credentials = encryptor == null ? credentials.CredentialData : encryptor.EncodeCredentials(credentials.CredentialData);
            EncryptionAlgorithm = encryptor == null ? "None" : "RSA-OAEP";
            PrivacyLevel = privacyLevel;
            EncryptedConnection = encryptedConnection;
        }

        public string? CredentialType { get; set; }
        public string? Credentials { get; set; }
        public EncryptedConnection? EncryptedConnection { get; set; }
        public string? EncryptionAlgorithm { get; set; }
        public PrivacyLevel? PrivacyLevel { get; set; }
        public bool? UseEndUserOAuth2Credentials { get; set; }
    }

    public class UpdateDatasourceRequest
    {
        public UpdateDatasourceRequest() { }
        public UpdateDatasourceRequest(CredentialDetails credentialDetails) => CredentialDetails = credentialDetails;
        public CredentialDetails? CredentialDetails { get; set; }
    }

    public enum Days { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }

    public enum ScheduleNotifyOption { NoNotification, MailOnFailure }

    public class RefreshSchedule
    {
        public IList<Days?>? Days { get; set; }
        public IList<string>? Times { get; set; }
        public bool? Enabled { get; set; }
        public string? LocalTimeZoneId { get; set; }
        public ScheduleNotifyOption? NotifyOption { get; set; }
    }

    public class RefreshScheduleRequest
    {
        public RefreshScheduleRequest() { }
        public RefreshScheduleRequest(RefreshSchedule value) => Value = value;
        public RefreshSchedule? Value { get; set; }
    }
}

namespace Microsoft.PowerBI.Api.Models.Credentials
{
    public abstract class CredentialsBase
    {
        [JsonIgnore] public abstract string CredentialType { get; }

        /// <summary>The credentials as the service reads them: {"credentialData":[{"name":…,"value":…},…]}.</summary>
        [JsonIgnore] public abstract string CredentialData { get; }

        protected static string ToCredentialData(params (string Name, string Value)[] pairs) =>
            System.Text.Json.JsonSerializer.Serialize(new { credentialData = pairs.Select(it => new { name = it.Name, value = it.Value }).ToArray() });
    }

    public class BasicCredentials : CredentialsBase
    {
        public BasicCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; }
        public string Password { get; }
        public override string CredentialType => "Basic";
        public override string CredentialData => ToCredentialData(("username", Username), ("password", Password));
    }
}

namespace Microsoft.PowerBI.Api.Models
{
    public class DatasetExecuteQueriesQuery
    {
        public DatasetExecuteQueriesQuery() { }
        public DatasetExecuteQueriesQuery(string query) => Query = query;
        public string? Query { get; set; }
    }

    public class DatasetExecuteQueriesSerializationSettings
    {
        public bool? IncludeNulls { get; set; }
    }

    public class DatasetExecuteQueriesRequest
    {
        public IList<DatasetExecuteQueriesQuery> Queries { get; set; } = new List<DatasetExecuteQueriesQuery>();
        public DatasetExecuteQueriesSerializationSettings? SerializerSettings { get; set; }
        public string? ImpersonatedUserName { get; set; }
    }

    /// <summary>Rows come as JSON objects keyed by the query's column names ("[Header]" or "Table[Column]").</summary>
    public class DatasetExecuteQueriesTableResult
    {
        /// <summary>
        /// Rows are typed as System.Text.Json JsonObject in this stub, whereas the SDK declares
        /// them as plain objects.
        /// </summary>
        public IList<System.Text.Json.Nodes.JsonObject> Rows { get; set; } = new List<System.Text.Json.Nodes.JsonObject>();
    }

    public class DatasetExecuteQueriesQueryResult
    {
        public IList<DatasetExecuteQueriesTableResult> Tables { get; set; } = new List<DatasetExecuteQueriesTableResult>();
    }

    public class DatasetExecuteQueriesResponse
    {
        public IList<DatasetExecuteQueriesQueryResult> Results { get; set; } = new List<DatasetExecuteQueriesQueryResult>();
    }
}
