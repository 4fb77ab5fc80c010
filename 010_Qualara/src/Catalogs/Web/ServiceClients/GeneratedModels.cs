/*
 * Data contracts exchanged with the catalogs service: models, model-update fragments, commands and
 * requests. They are plain property bags except for the localized getters. Localized models derive
 * from LocalizableBase and read text such as Value, Description and DisplayName from the resource
 * returned by GetLocalizedOrDefault, so those properties have no setters. Commands carry lists of
 * IModelUpdateContract fragments, each typed to target SimpleCatalog or SimpleCatalogValue.
 * Members marked required must be set in every object initializer, while the Optional<T> members
 * may be left unset.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Catalogs.Web.ServiceClients
{
	
	#region Models
/// <summary>
/// From Catalogs.WebApi.Contract Models.
/// </summary>
	[DebuggerDisplay("CatalogValue Id={Id}")]
	public class CatalogValue : LocalizableBase<CatalogValueResource> //resource based
	{
		
		public string Code { get; set; }
		
		/// <summary>
		/// Id feeds the debugger display text; for example, Id 7 is shown as CatalogValue Id=7.
		/// </summary>
		public int Id { get; set; }
		
		public int Order { get; set; }
		
		/// <summary>
		/// The getter is read-only and recomputed on each access. If GetLocalizedOrDefault returns
		/// null, the null-conditional yields null instead of throwing.
		/// </summary>
		public string Value { get {
			return GetLocalizedOrDefault()?.Value;
		 } }
	}
/// <summary>
/// From Catalogs.WebApi.Contract Models.
/// </summary>
	public class CatalogValueResourceModelUpdate : IModelUpdateContract<SimpleCatalogValue>
	{
		
		/// <summary>
		/// The compiler forces CultureName to be set, while Value stays Optional. Because this
		/// class implements IModelUpdateContract&lt;SimpleCatalogValue&gt;, it can be placed in
		/// CreateSimpleCatalogValueCommand.ModelUpdates.
		/// </summary>
		public required string CultureName { get; set; }
		
		public Optional<string> Value { get; set; }
	}
/// <summary>
/// From Catalogs.WebApi.Contract Models.
/// </summary>
	public class CatalogValuesContainer
	{
		
		public string CatalogSystemName { get; set; }
		
		/// <summary>
		/// The list starts empty, so entries can be added without a null check unless a caller
		/// assigns null.
		/// </summary>
		public List<KeyedResult<int, CatalogValue>> CatalogValues { get; set; } = new List<KeyedResult<int, CatalogValue>>();
	}
/// <summary>
/// From Catalogs.WebApi.Contract Models.
/// </summary>
	public class CatalogMetadataPackageBody
	{
		
		/// <summary>
		/// Catalogs also starts as an empty list, for the same reason.
		/// </summary>
		public IList<SimpleCatalog> Catalogs { get; set; } = new List<SimpleCatalog>();
	}
/// <summary>
/// From Catalogs.WebApi.Contract Models.
/// </summary>
	public class ChangeCatalogModelUpdate : IModelUpdateContract<SimpleCatalog>
	{
		
		/// <summary>
		/// Every member of this fragment is Optional, so one update may carry any subset of the
		/// catalog's flags, name and sort kind.
		/// </summary>
		public Optional<bool> IsAddingValueFromUserUiPossible { get; set; }
		
		public Optional<bool> IsEnabled { get; set; }
		
		public Optional<string> SystemName { get; set; }
		
		public Optional<CatalogValuesSortKind> ValuesSortKind { get; set; }
	}
/// <summary>
/// From Catalogs.WebApi.Contract Models.
/// </summary>
	public class ChangeCatalogValueModelUpdate : IModelUpdateContract<SimpleCatalogValue>
	{
		
		/// <summary>
		/// This fragment targets SimpleCatalogValue and fits the same ModelUpdates list as
		/// CatalogValueResourceModelUpdate.
		/// </summary>
		public Optional<string> Code { get; set; }
		
		public Optional<bool> IsEnabled { get; set; }
		
		public Optional<int> Order { get; set; }
	}
/// <summary>
/// From Qualara.Catalogs.WebApi.Contract.Models Models.
/// </summary>
	[DebuggerDisplay("Catalog Id={Id} SystemName={SystemName}")]
	public class Catalog : LocalizableBase<CatalogResource> //resource based
	{
		
		/// <summary>
		/// Description and DisplayName each call GetLocalizedOrDefault separately, and both return
		/// null when no resource is found.
		/// </summary>
		public string Description { get {
			return GetLocalizedOrDefault()?.Description;
		 } }
		
		public string DisplayName { get {
			return GetLocalizedOrDefault()?.DisplayName;
		 } }
		
		/// <summary>
		/// Id and SystemName are the values the debugger display text is built from.
		/// </summary>
		public int Id { get; set; }
		
		public bool IsSystem { get; set; }
		
		public string SystemName { get; set; }
	}
/// <summary>
/// From Qualara.Catalogs.WebApi.Contract.Models Models.
/// </summary>
	[DebuggerDisplay("CatalogResource Id={Id}")]
	public class CatalogResource : ResourceBase<CatalogResource>
	{
		
		/// <summary>
		/// This class holds the per-culture text that Catalog's Description and DisplayName getters
		/// read. Its Id, used in the debugger display, is not declared here, so it comes from
		/// ResourceBase.
		/// </summary>
		public string Description { get; set; }
		
		public string DisplayName { get; set; }
	}
/// <summary>
/// From Catalogs.WebApi.Contract.Models Models.
/// </summary>
	[DebuggerDisplay("CatalogValueResource Id={Id}")]
	public class CatalogValueResource : ResourceBase<CatalogValueResource>
	{
		
		/// <summary>
		/// This Value is the per-culture text that CatalogValue.Value reads through
		/// GetLocalizedOrDefault.
		/// </summary>
		public string Value { get; set; }
	}
	#endregion //Models
	
	#region Requests
/// <summary>
/// From Catalogs.WebApi.Contract Commands.
/// </summary>
	public class CreateSimpleCatalogCommand : ICommandWithResult<int>
	{
		
		/// <summary>
		/// ModelUpdates starts empty so fragments can be added directly. SystemName is required, so
		/// an initializer that omits it does not compile.
		/// </summary>
		public List<IModelUpdateContract<SimpleCatalog>> ModelUpdates { get; set; } = new();
		
		public required string SystemName { get; set; }
	}
/// <summary>
/// From Catalogs.WebApi.Contract Commands.
/// </summary>
	public class CreateSimpleCatalogValueCommand : ICommandWithResult<int>, IMayDependOnInputCommand<int>
	{
		
		/// <summary>
		/// CatalogId is required. ModelUpdates accepts any fragment typed for SimpleCatalogValue,
		/// such as ChangeCatalogValueModelUpdate or CatalogValueResourceModelUpdate.
		/// </summary>
		public required int CatalogId { get; set; }
		
		public List<IModelUpdateContract<SimpleCatalogValue>> ModelUpdates { get; set; } = new();
	}
/// <summary>
/// From Catalogs.WebApi.Contract Commands.
/// </summary>
	public class EnableCatalogModelUpdate : IModelUpdateContract<SimpleCatalog>
	{
		
		/// <summary>
		/// Here IsEnabled is required, unlike the Optional IsEnabled in ChangeCatalogModelUpdate.
		/// </summary>
		public required bool IsEnabled { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetCatalogBySystemNameRequest : IRequest
	{
		
		public required string SystemName { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetCatalogsRequest : IRequest
	{
		
		/// <summary>
		/// Both id filters are Optional, so either one, both or neither may be given.
		/// </summary>
		public Optional<IList<int>> Ids { get; set; }

		public Optional<IList<int>> IdsToExclude { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetCatalogValuesForCatalogsRequest : IRequest
	{
		
		public required IList<string> CatalogSystemNames { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetCatalogValuesRequest : IRequest
	{
		
		public required string CatalogSystemName { get; set; }

		public Optional<IList<int>> Ids { get; set; }

		public Optional<IList<int>> IdsToExclude { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetPostalDistrictByCodeRequest : IRequest
	{
		
		public required string CountryName { get; set; }
		
		public required string PostalCode { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetSimpleCatalogBySystemNameRequest : IRequest
	{
		
		public required string SystemName { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetSimpleCatalogBySystemNamesRequest : IRequest
	{
		
		public required IList<string> SystemNames { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetSimpleCatalogForEditRequest : IRequest
	{
		
		public required int Id { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetSimpleCatalogRequest : IRequest
	{
		
		public required int Id { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetSimpleCatalogValueForEditRequest : IRequest
	{
		
		public required int Id { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class GetSimpleCatalogValueRequest : IRequest
	{
		
		public required int Id { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class IsCatalogEnabledRequest : IRequest
	{
		
		public required string CatalogSystemName { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class IsCatalogExistsRequest : IRequest
	{
		
		public required string CatalogSystemName { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class IsCatalogSystemNameUniqueRequest : IIsStringUniqueRequest, IHaveIdsToExcludeRequest
	{
		
		/// <summary>
		/// This IdsToExclude is typed Optional&lt;List&lt;int&gt;&gt;, not
		/// Optional&lt;IList&lt;int&gt;&gt; as in GetCatalogsRequest, so only a List&lt;int&gt; can
		/// be assigned.
		/// </summary>
		public Optional<List<int>> IdsToExclude { get; set; }

		public required string Pattern { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class IsCatalogValueEnabledRequest : IRequest
	{
		
		public required string CatalogSystemName { get; set; }
		
		public required int Id { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class IsCatalogValueExistsRequest : IRequest
	{
		
		public required string CatalogSystemName { get; set; }
		
		public required int Id { get; set; }
	}

	/// <summary>
	/// From Qualara.Catalogs.WebApi.Contract.Requests Requests.
	/// </summary>
	public class LookupCatalogsRequest : ILookupRequest
	{
		
		public Optional<List<int>> IdsToExclude { get; set; }

		/// <summary>
		/// MaxOptions and Pattern are both required, while the exclusion list may be left unset.
		/// </summary>
		public required int MaxOptions { get; set; }

		public required string Pattern { get; set; }
	}
	#endregion //Requests
}
