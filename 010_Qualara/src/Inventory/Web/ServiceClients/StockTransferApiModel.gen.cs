using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// When EntryIds is not sent, the whole draft identified by StockTransferDraftId is the
	/// subject.
	/// </summary>
	public class StockTransferCreationCriteria
	{
		public Optional<IList<int>> EntryIds { get; set; }

		public int StockTransferDraftId { get; set; }
	}

	[System.Diagnostics.DebuggerDisplay("StockTransferDraft Id={Id}")]
	public class StockTransferDraft
	{
		/// <summary>
		/// Whether accounting appendixes are booked when the transfer runs.
		/// </summary>
		public bool BookAccounting { get; set; }

		/// <summary>
		/// Created Modification Info
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		/// <summary>
		/// <para>ActorId to indicate the customer whose reservation content is supposed to be transferred.</para> <para>Used for ClickAndCollect draft. You cannot set both, SupplierActorId and CustomerActorId.</para>
		/// </summary>
		public int? CustomerActorId { get; set; }

		/// <summary>
		/// <para>Destination organizational-unit ID. Null for customer StockTransferDraft.</para>
		/// </summary>
		public int? DestinationOrganizationalUnitId { get; set; }

		public string DisplayName { get; set; }

		public int Id { get; set; }

		/// <summary>
		/// <para>Used to determine if user added the entry without given sales price.</para> <para>Nullability is needed to stay backward compatible, because previously there was created a draft using the HtmlUI without given SalesPriceKind</para>
		/// </summary>
		public StockTransferEntrySalesPriceKind? SalesPriceKind { get; set; }

		/// <summary>
		/// <para>Source organizational-unit ID. Null for supplier StockTransferDraft.</para>
		/// </summary>
		public int? SourceOrganizationalUnitId { get; set; }

		/// <summary>
		/// <para>ActorId of supplier corporate company.</para> <para>Used for NonClickAndCollect drafts and supplier OU mirrors. For ClickAndCollect drafts see StockTransferDraft.CustomerActorId.</para>
		/// </summary>
		public int? SupplierActorId { get; set; }

		/// <summary>
		/// Updated Modification Info
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }
	}

	public class StockTransferDraftInfo
	{
		public StockTransferDraft Draft { get; set; }

		public int DraftEntriesCount { get; set; }
	}

	/// <summary>
	/// OverallEntryCount is nullable so a page can be returned without the total count being
	/// computed.
	/// </summary>
	public class StockTransferDraftPageResult : IPageResult<StockTransferDraft>
	{
		public IList<StockTransferDraft> Entries { get; set; }

		/// <summary>
		/// The overall count of entries.
		/// </summary>
		public int? OverallEntryCount { get; set; }

		/// <summary>
		/// Entries starts empty, so an empty page serialises as an empty list rather than null.
		/// </summary>
		public StockTransferDraftPageResult()
		{
			Entries = new List<StockTransferDraft>();
		}
	}

	[System.Diagnostics.DebuggerDisplay("StockTransferEntry Id={Id}")]
	public class StockTransferEntry
	{
		/// <summary>
		/// Nullable prices mean no value was given; zero is a real price and not the same as
		/// absent.
		/// </summary>
		public decimal? CostPrice { get; set; }

		/// <summary>
		/// Decimal so fractional quantities can be transferred, not only whole items.
		/// </summary>
		public decimal Count { get; set; }

		/// <summary>
		/// Created Modification Info
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		/// <summary>
		/// <para>Customer ActorId who reserved the stock transfer entry content.</para> <para>Used for ClickAndCollect StockTransferDrafts. Ignored for non ClickAndCollect transfer drafts.</para>
		/// </summary>
		public int? CustomerActorId { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// Navigation for DestinationLocationId; only the id is needed to identify the location.
		/// </summary>
		public ProductLocation DestinationLocation { get; set; }

		public int DestinationLocationId { get; set; }

		public int DestinationOrganizationalUnitId { get; set; }

		public int Id { get; set; }

		/// <summary>
		/// Product instance associated with this entry.
		/// </summary>
		public ProductInstance Instance { get; set; }

		/// <summary>
		/// <para>Instance of <see cref="Qualara.Inventory.Web.ServiceClients.StockTransferEntry.Product">StockTransferEntry.Product</see>.</para>
		/// </summary>
		public int? InstanceId { get; set; }

		/// <summary>
		/// <para>Processed entries are draft entries who created draft entries on the target ou or who were reserved by a StockTransferDraft.IsClickAndCollect == true</para>
		/// </summary>
		public bool IsProcessed { get; set; }

		/// <summary>
		/// Marks a price the user typed so later automatic price updates can tell it apart.
		/// </summary>
		public bool IsSalesPriceChangedManually { get; set; }

		/// <summary>
		/// <para>Product which is transferred</para>
		/// </summary>
		public Product Product { get; set; }

		public int ProductId { get; set; }

		/// <summary>
		/// Rejected Trace Info
		/// </summary>
		public NullableTraceInfo RejectedInfo { get; set; }

		public decimal? SalesPrice { get; set; }

		/// <summary>
		/// <para>Defines whether the actual sales price should be active used, copied from the source stock or a standard sales price.</para>
		/// </summary>
		public StockTransferEntrySalesPriceKind SalesPriceKind { get; set; }

		public ProductLocation SourceLocation { get; set; }

		public int SourceLocationId { get; set; }

		public int SourceOrganizationalUnitId { get; set; }

		public DateTimeOffset StockDate { get; set; }

		public StockTransferDraft StockTransferDraft { get; set; }

		public int StockTransferDraftId { get; set; }

		/// <summary>
		/// <para>ActorId of supplier corporate company.</para>
		/// </summary>
		public int? SupplierActorId { get; set; }

		/// <summary>
		/// Set once the entry belongs to an executed operation; null while the entry is only part
		/// of a draft.
		/// </summary>
		public StockTransferOperation TransferOperation { get; set; }

		/// <summary>
		/// Updated Modification Info
		/// </summary>
		public ModificationInfo UpdatedInfo { get; set; }

		/// <summary>
		/// <para>Variant associated with this entry.</para>
		/// </summary>
		public ProductVariant Variant { get; set; }

		public int? VariantId { get; set; }
	}

	/// <summary>
	/// Both members are required, so a sort info cannot be built without a property and a
	/// direction.
	/// </summary>
	public class StockTransferEntrySortInfo
	{
		public required StockTransferEntrySortProperty Property { get; set; }
		public required SortDirection SortDirection { get; set; }
	}

	/// <summary>
	/// Links a transfer entry to the draft entry it produced on one organizational unit, one link
	/// per unit.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("StockTransferEntryToStockDraftEntryReference Id={Id}")]
	public class StockTransferEntryToStockDraftEntryReference
	{
		public StockDraftEntry DraftEntry { get; set; }

		public int Id { get; set; }

		public int OrganizationalUnitId { get; set; }

		public StockTransferEntry TransferEntry { get; set; }

		public StockTransferOperation TransferOperation { get; set; }
	}

	[System.Diagnostics.DebuggerDisplay("StockTransferOperation Id={Id}")]
	public class StockTransferOperation
	{
		public IList<StockTransferOperationAccountingAppendix> AccountingAppendixes { get; set; }

		/// <summary>
		/// Created Modification Info
		/// </summary>
		public ModificationInfo CreatedInfo { get; set; }

		public StockTransferDraft Draft { get; set; }

		/// <summary>
		/// Contains all entries that were available at creation time.
		/// </summary>
		public IList<StockTransferEntry> Entries { get; set; }

		public int Id { get; set; }

		/// <summary>
		/// Indicates wether the stock transfer operation has created for click and collect.
		/// </summary>
		public bool IsClickAndCollect { get; set; }

		public IList<StockTransferOperationStockAppendix> StockAppendixes { get; set; }

		/// <summary>
		/// This service object is used to link entries of the stock transfer document with entries of the target OU (where the progress is commited to).
		/// </summary>
		public IList<StockTransferEntryToStockDraftEntryReference> StockDraftEntryReferences { get; set; }

		/// <summary>
		/// All four lists start empty so an operation without appendixes or references never
		/// exposes null collections.
		/// </summary>
		public StockTransferOperation()
		{
			AccountingAppendixes = new List<StockTransferOperationAccountingAppendix>();
			Entries = new List<StockTransferEntry>();
			StockAppendixes = new List<StockTransferOperationStockAppendix>();
			StockDraftEntryReferences = new List<StockTransferEntryToStockDraftEntryReference>();
		}
	}

	[System.Diagnostics.DebuggerDisplay("StockTransferOperationAccountingAppendix Id={Id}")]
	public class StockTransferOperationAccountingAppendix
	{
		/// <summary>
		/// Null when no appendix number was assigned, for example when AccountingError holds a
		/// failure.
		/// </summary>
		public int? AccountingAppendixNumber { get; set; }

		/// <summary>
		/// <para>Source document flow for which the accounting appendix was created.</para>
		/// </summary>
		public int AccountingDraftSourceFlowId { get; set; }

		public string AccountingError { get; set; }

		public int Id { get; set; }

		/// <summary>
		/// True when the appendix books a rejection instead of the forward transfer.
		/// </summary>
		public bool IsRejection { get; set; }

		public StockTransferOperation Operation { get; set; }

		public int OrganizationalUnitId { get; set; }
	}

	public class StockTransferOperationSortInfo
	{
		public required StockTransferOperationSortProperty Property { get; set; }
		public required SortDirection SortDirection { get; set; }
	}

	[System.Diagnostics.DebuggerDisplay("StockTransferOperationStockAppendix Id={Id}")]
	public class StockTransferOperationStockAppendix
	{
		public int Id { get; set; }

		public bool IsRejection { get; set; }

		public StockTransferOperation Operation { get; set; }

		public int OrganizationalUnitId { get; set; }

		public int StockAppendixId { get; set; }
	}
}
