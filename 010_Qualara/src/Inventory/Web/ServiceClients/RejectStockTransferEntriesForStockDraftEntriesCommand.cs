/*
 * A command scoped to one required stock draft, narrowed by a required DraftEntryFilter and by
 * draft entry ids held in Optional. As a plain ICommand it declares no result type.
 */
using System.Collections.Concurrent;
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

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RejectStockTransferEntriesForStockDraftEntriesCommand : ICommand
	{
		public Optional<EntryIds> DraftEntryIds { get; set; }
		public required DraftEntryFilter Filter { get; init; }
		public required int StockDraftId { get; init; }
	}
}
