using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.OleDbConnector;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Globalization;
using Qualara.Core.Contract.Extensions;

namespace Qualara.SyncTool.Actions.GiftCardsImportAction;

/// <summary>
/// An external gift card as read from the source, before it is registered.
/// </summary>
public class ExternalGiftCard
{
    /// <summary>
    /// The gift card's number as text. Accounting numbers keep their leading zeros ("000069"),
    /// so this is kept as text — the match key is the normalized number.
    /// </summary>
    public string Identifier = "";

    /// <summary>
    /// The value the card was registered with.
    /// </summary>
    public decimal Amount;

    /// <summary>
    /// What is left on the card. Null when the source does not track it —
    /// then nothing is withdrawn.
    /// </summary>
    public decimal? RemainingAmount;

    public DateTime? SoldAt;
    public string? ExternalReference;
    public string? GiftCardType;
}

/// <summary>
/// This class is not referenced by the import below, which uses BaseModificationInfo.
/// </summary>
public class GiftCardModifications
{
    // Flags per target column, so any combination can be applied.
    public bool IsSoldModified;
    public bool RemainingAmountModified;
}

/// <summary>
/// Imports gift cards from an OLE DB source, e.g. an Access table. <c>GiftCardType</c> names an
/// existing gift card type.
///
/// Each new card is registered through <see cref="IGiftCardApiServiceClient"/> with its number as
/// a custom number, marked sold, and the already-used part is withdrawn. Cards are matched on
/// their number alone.
/// </summary>
public class GiftCardsImport : BaseEntityImportV2<ExternalGiftCard, GiftCard, BaseModificationInfo, BaseImportOptions>
{
    private readonly IGiftCardApiServiceClient _giftCardApiServiceClient;
    private readonly IGiftCardTypeApiServiceClient _giftCardTypeApiServiceClient;

    /// <summary>
    /// These lists are filled once in Init and reused for every row, so cards registered during the
    /// run are not seen by later lookups.
    /// </summary>
    private IList<GiftCard> _giftCards = new List<GiftCard>();
    private IList<GiftCardType> _giftCardTypes = new List<GiftCardType>();

    public GiftCardsImport(ModelController modelController, BaseImportOptions importOptions)
        : base(modelController, importOptions)
    {
        _giftCardTypeApiServiceClient = AppContainer.Resolve<IGiftCardTypeApiServiceClient>();
        _giftCardApiServiceClient = AppContainer.Resolve<IGiftCardApiServiceClient>();
    }

    protected override void Init()
    {
        base.Init();

        // Load up front, so a missing type is reported per row.
        _giftCardTypes = _giftCardTypeApiServiceClient.GetGiftCardTypes(new GetGiftCardTypesRequest()).UnwrapValue();

        // Shop-wide, so every card can be matched by number.
        _giftCards = EntityByPageRetriever.GetByPages(
            pageArgs => new GetGiftCardPageRequest {Offset = pageArgs.Offset, Count = pageArgs.Count},
            request => _giftCardApiServiceClient.GetGiftCardPage(request).UnwrapValue());
    }

    protected override Dictionary<string, ExternalGiftCard> GetSourceList(out bool hasMoreRows,
        HashSet<string> allIdentifiersInSource)
    {
        // Set to false so it has a value even if the retriever does not assign it.
        hasMoreRows = false;
        var oleDbSourceValues = _oleDbDataRetriever.Process(
            new ProcessRecord<ExternalGiftCard>((reader, giftCard) =>
            {
                giftCard.Identifier = reader.GetStringOrNull(GiftCardsImportAction.Identifier) ?? "";

                giftCard.Amount = reader.GetDecimalOrDefault(GiftCardsImportAction.Amount, null, 2);
                giftCard.RemainingAmount = reader.GetDecimalOrNull(GiftCardsImportAction.RemainingAmount, 2);
                giftCard.SoldAt = reader.GetDateTimeOrNull(GiftCardsImportAction.SoldAt);
                giftCard.ExternalReference = reader.GetStringOrNull(GiftCardsImportAction.ExternalReference);
                giftCard.GiftCardType = reader.GetStringOrNull(GiftCardsImportAction.GiftCardType);

                // A row without a number cannot be matched; a valid card must at least be issued
                // against an existing type, which is checked per row below.
                return !string.IsNullOrWhiteSpace(giftCard.Identifier);
            }), out hasMoreRows)
            .ToDictionary(GetSourceIdentifier, src => src);
        return oleDbSourceValues;
    }

    /// <summary>
    /// Existing cards are never updated; only new numbers are imported.
    /// </summary>
    protected override void GetModificationInfo(ExternalGiftCard source, GiftCard destination, BaseModificationInfo baseModificationInfo)
    {
    }

    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalGiftCard> sources)
    {
        var result = new Dictionary<string, OperationResult>();
        foreach (var src in sources)
        {
            var itemResult = new OperationResult();
            result.Add(GetSourceIdentifier(src), itemResult);

            // The custom number is a 32bit integer; a source number that is not one cannot be registered.
            if (!int.TryParse(src.Identifier.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out var customNumericIdentifier))
            {
                itemResult.Add(new Error(ErrorCode.Validation,
                    $"Gift card number '{src.Identifier}' is not a number: give the digits as Identifier and the printed code as ExternalReference.", ""));
                continue;
            }

            var giftCardType = string.IsNullOrWhiteSpace(src.GiftCardType)
                ? _giftCardTypes.FirstOrDefault()
                : _giftCardTypes.FirstOrDefault(it =>
                    string.Equals(it.DisplayName, src.GiftCardType.Trim(), StringComparison.OrdinalIgnoreCase));
            if (giftCardType == null)
            {
                itemResult.Add(new Error(ErrorCode.NotExists,
                    $"Gift card type '{src.GiftCardType}' does not exist (types: {_giftCardTypes.Select(it => it.DisplayName).AsJoinedString(", ")}).", ""));
                continue;
            }

            var registerResult = _giftCardApiServiceClient.RegisterGiftCard(new RegisterGiftCardCommand
                {
                    GiftCardTypeId = giftCardType.Id,
                    CustomNumericIdentifier = Optional.New(customNumericIdentifier),
                    CustomAmount = Optional.New(src.Amount),
                    ExternalReference = string.IsNullOrWhiteSpace(src.ExternalReference)
                        ? null
                        : Optional.New(src.ExternalReference.Trim()),
                });
            if (registerResult.IsFailed)
            {
                itemResult.Add(registerResult.ErrorOrValue.Error);
                continue;
            }

            var giftCardId = registerResult.UnwrapValue();

            // Marking sold sets the 'sold' timestamp from the server's clock; the source's SoldAt is not used.
            var markSoldResult = _giftCardApiServiceClient.MarkGiftCardSold(
                new MarkGiftCardSoldCommand {GiftCardId = giftCardId});
            // A failed mark-sold does not stop the withdrawal; both errors end up on the same row
            // result.
            if (markSoldResult.IsFailed)
                itemResult.Add(markSoldResult.Error);

            // The balance at registration equals the amount; withdraw the already-used part.
            var remainingAmount = src.RemainingAmount ?? src.Amount;
            if (remainingAmount != src.Amount)
            {
                var withdrawResult = _giftCardApiServiceClient.CreateGiftCardWithdraw(new CreateGiftCardWithdrawCommand
                {
                    GiftCardId = giftCardId,
                    Amount = src.Amount - remainingAmount,
                    Kind = GiftCardWithdrawKind.PosSale,
                    RelatedEntityId = Optional.New(-1),
                });
                if (withdrawResult.IsFailed)
                    itemResult.Add(withdrawResult.Error);
            }
        }
        return result;
    }

    protected override IList<GiftCard> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        // This is matched against the cards loaded in Init, not fetched fresh.
        return _giftCards.Where(it => identifiersToFetch.Contains(GetDestinationIdentifier(it))).ToList();
    }

    protected override string GetDestinationIdentifier(GiftCard dest)
    {
        return dest.NumericIdentifier.ToString(CultureInfo.InvariantCulture);
    }

    protected override string GetSourceIdentifier(ExternalGiftCard src)
    {
        // Drop the accounting zero padding ("000069" == "69") so the key matches the
        // destination's number.
        var identifier = src.Identifier.Trim();
        // A number that doesn't parse keeps its trimmed text as the key. PersistNew rejects such
        // rows later.
        return int.TryParse(identifier, NumberStyles.None, CultureInfo.InvariantCulture, out var numericIdentifier)
            ? numericIdentifier.ToString(CultureInfo.InvariantCulture)
            : identifier;
    }
}
