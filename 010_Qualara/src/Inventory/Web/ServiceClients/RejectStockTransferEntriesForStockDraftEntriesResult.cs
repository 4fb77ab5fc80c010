/*
 * Collects per-entry outcomes for stock draft entries, each a code with its draft entry id, plus a
 * ReachedLimit flag.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mail;
using System.Text.Json;
using System.Transactions;
using System.Web;
using System.Xml.Serialization;

using Newtonsoft.Json;

using ExhaustiveMatching;


namespace Qualara.Inventory.Web.ServiceClients
{
	public class RejectStockTransferEntriesForStockDraftEntriesResult
	{
		public System.Collections.Generic.IList<RejectStockTransferEntryForStockDraftEntryResult> EntryResults { get; set; }
		public bool ReachedLimit { get; set; }

		/// <summary>
		/// Starts EntryResults as an empty List, so a new result with no entries reads as count
		/// zero instead of null.
		/// </summary>
		public RejectStockTransferEntriesForStockDraftEntriesResult()
		{
			EntryResults = new System.Collections.Generic.List<RejectStockTransferEntryForStockDraftEntryResult>();
		}
	}
}
