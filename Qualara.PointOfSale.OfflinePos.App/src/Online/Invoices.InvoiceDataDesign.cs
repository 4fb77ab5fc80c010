/*
 * Builds and saves edits to an unpaid invoice through remote API clients, and separately lists the
 * contact persons linked to a customer. unpaidInvoiceModifications reads the invoice, the
 * customer, org units, debtor category data and per-item financial and discount data, then returns
 * an ordered list of model updates. saveInvoice sends such a list as one UpdateInvoiceCommand.
 * Each method resolves its own clients from the container it is given, so the methods share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed partial class Invoices
{
    /// <summary>
    /// Returns the customer's related actors of relation type "Kontaktpersoner" as id and name
    /// pairs, sorted by name ignoring case in the current culture.
    /// </summary>
    private static async Task<IReadOnlyList<InvoiceContact>> invoiceContactsSelector( int customerId, IAppContainer clients )
    {
        // The container is cast to IQualaraAppContainer, so any other container type fails here
        // with an InvalidCastException.
        var actors = ((IQualaraAppContainer)clients).Resolve<IActorApiServiceAsyncClient>();

        // An absent actor or a null relation list both become an empty list, so the filter below
        // simply finds no contacts.
        var relations = ( await actors.GetActorAsync( new GetActorRequest
        {
            Id = customerId,
            PropertiesToLoad = ActorProperties.Relations.ToOptional()
        } ) ).UnwrapValue().GetValueOrDefault()?.Relations ?? new List<ActorRelation>();

        // A relation pointing back to the customer is dropped, and Distinct keeps one id per
        // contact even when several relations reach it.
        var contactIds = relations
            .Where( it => it.RelationType?.SystemName == "Kontaktpersoner" && it.RightActorId != customerId )
            .Select( it => it.RightActorId )
            .Distinct()
            .ToList();
        // Returning early skips the page request when there is nothing to look up.
        if( contactIds.Count == 0 )
            return Array.Empty<InvoiceContact>();

        // The page size equals the number of ids, so a single page from offset 0 can hold every
        // requested contact.
        var actorsPage = await actors.GetActorsPageAsync( new GetActorsPageRequest
        {
            Offset = 0,
            Count = contactIds.Count,
            ActorIds = contactIds.ToOptional<IList<int>>(),
            PropertiesToLoad = ActorProperties.FieldSet
        } );

        // An organization name wins when it is non-empty; otherwise first and last name are joined
        // and trimmed, so a null first name with last name "Meyer" gives "Meyer".
        return ( actorsPage.UnwrapValue().Entries )
            .Select( it => new InvoiceContact(
                it.Id,
                string.IsNullOrEmpty( it.OrganizationFieldset?.OrganizationName )
                    ? ( it.PersonFieldset?.FirstName + " " + it.PersonFieldset?.LastName ).Trim()
                    : it.OrganizationFieldset!.OrganizationName!
            ) )
            .OrderBy( it => it.Name, StringComparer.CurrentCultureIgnoreCase )
            .ToList();
    }

    /// <summary>
    /// Builds the ordered list of model updates for an unpaid invoice. Later updates of the same
    /// kind come after earlier ones in the list, for example the two address updates.
    /// </summary>
    private async Task<List<IModelUpdateContract<InvoiceModificationContext>>> unpaidInvoiceModifications( int invoiceId, int customerId, string note, int? addressId, IAppContainer clients )
    {
        var invoiceClient = ((IQualaraAppContainer)clients).Resolve<IInvoiceApiServiceAsyncClient>();
        var actorClient = ((IQualaraAppContainer)clients).Resolve<IActorApiServiceAsyncClient>();
        var financialDataClient = ((IQualaraAppContainer)clients).Resolve<IFinancialDataApiServiceAsyncClient>();
        var orgUnitClient = ((IQualaraAppContainer)clients).Resolve<ISecurityApiServiceAsyncClient>();
        var debtorCategoryClient = ((IQualaraAppContainer)clients).Resolve<IDebtorCategoryApiServiceAsyncClient>();

        var invoiceResponse = await invoiceClient.GetInvoiceAsync( new GetInvoiceRequest
        {
            Id = invoiceId,
            PropertiesToLoad = InvoiceProperties.Default | InvoiceProperties.Relations
        } );
        var invoice = invoiceResponse.UnwrapValue().Value!;
        var customer = ( await actorClient.GetActorAsync( new GetActorRequest
        {
            Id = customerId,
            PropertiesToLoad = ActorProperties.PaymentInfo | ActorProperties.Fields | ActorProperties.Groups
        } ) ).UnwrapValue().Value!;

        var obligor = customer.Obligor!;
        var debtorCategoryPreferences = await debtorCategoryClient.GetDebtorCategoryPreferencesAsync();
        var recommendationReminderDebtorCategoryPreferences =  debtorCategoryPreferences;
        // The first org unit returned is used to look up the debtor category; First throws if the
        // service returns none.
        var orgUnitId = ( await orgUnitClient.GetAllOrgUnitsAsync() ).UnwrapValue().Values.First().Id;
        var debtorCategory = ( await debtorCategoryClient.GetDebtorCategoryAsync( new GetDebtorCategoryRequest
        {
            OrgUnitId = orgUnitId,
            CurrencyId = invoice.Data!.BookingCurrencyId!.Value,
            AccountId = invoice.Data!.AccountId!.Value
        } ) ).UnwrapValue()!;

        // The booking date is preferred, with the invoice date as the fallback; both the financial
        // data and the discount calculation are evaluated at this date.
        var applicableAt = ( invoice.Data!.BookingDate ?? invoice.Data.Date )!.Value;

        var updates = new List<IModelUpdateContract<InvoiceModificationContext>>();
        // Only items with a SaleId take part, in chunks of 64, so 150 such items give chunks of
        // 64, 64 and 22. Each chunk makes its own service calls and adds its own
        // InsertInvoiceItems update. If no item has a SaleId, no item updates are produced at all.
        foreach( var salesItems in invoice.Items!.Where( it => it.SaleId != null ).Chunk( 64 ) )
        {
            // The keys are deduplicated so that each sale item is requested once per chunk.
            var financialDatas = salesItems
                .Select( it => new SalesItemFinancialDataKey( it.SaleId!.Value, it.SalesItemId!.Value ) )
                .Distinct()
                .ToArray();
            var response = await financialDataClient.GetSalesItemFinancialDataAsync( 
                financialDatas,
                new BasicFinancialDataRequest()
                {
                    ApplicableAt = applicableAt
                } );

            var financialDataDictionary = response.UnwrapValue()
                .ToDictionary( it => new SalesItemFinancialDataKey( it.Key.SaleId, it.Key.SalesItemId ), it => it.Result );

            // The cast to int truncates the quantity toward zero, so 2.7 becomes 2.
            // DistributionQuantity keeps the fraction as an absolute value, so -1.5 becomes 1.5.
            var discountCalculationResult = ( await financialDataClient.CalculateDiscountAsync( new DiscountCalculationContext()
            {
                Positions = salesItems.Select( it => new DiscountCalculationPosition()
                {
                    SaleId = it.SaleId!.Value,
                    SaleItemId = it.SalesItemId!.Value,
                    Quantity = (int) (it.Quantity ?? 0),
                    Price = (decimal) (it.GrossUnitPrice ?? 0),
                    DistributionShare = 1,
                    DistributionQuantity = (decimal) Math.Abs( it.Quantity ?? 0 )   
                } ).ToArray(),
                CustomerId = customerId,
                ApplicableAt = applicableAt
            } ) ).UnwrapValue();

            // Discount lines are keyed by sale and sale item, as the financial data is, since item ids
            // repeat across the sales of one batch.
            var discount = discountCalculationResult.Lines.ToDictionary( it => new SalesItemFinancialDataKey( it.Position.SaleId, it.Position.SaleItemId ), it => it );

            // Lines without a SalesItemId get null financial data and a null discount; all other
            // lines get the entries looked up for their sale and sale item.
            void fillItem( InvoiceItem item )
            {
                FillUnpaidInvoiceItemData( item, null, item.SalesItemId == null
                    ? null
                    : financialDataDictionary![new SalesItemFinancialDataKey( item.SaleId!.Value, item.SalesItemId.Value )],
                    item.SalesItemId == null
                        ? null
                        : discount[new SalesItemFinancialDataKey( item.SaleId!.Value, item.SalesItemId.Value )],
                    customer,
                    debtorCategory
                    
                );
            }

            // Lines without a SalesItemId start the first batch's list only, so the InsertInvoiceItems
            // update adds them once.
            var fillUnpaidLines = updates.Count == 0 ? invoice.Items!.Where( it => it.SalesItemId == null ).ToList() : new List<InvoiceItem>();
            // For each line in the chunk, the line is appended and then any later lines of the
            // same chunk whose parent keys match it are appended after it. A child that sits in a
            // different chunk is not found by this scan.
            for( int index = 0; index < salesItems.Length; index++ )
            {
                fillUnpaidLines.Add( salesItems[index] );

                var item = salesItems[index];

                // The count is taken right after the current line is added, so only the children
                // appended by the scan below lie beyond it.
                int afterCount = fillUnpaidLines.Count;

                for( int i = index + 1; i < salesItems.Length; i++ )
                {
                    if( salesItems[i].ParentSaleId == item.SaleId && salesItems[i].ParentSalesItemId == item.SalesItemId )
                    {
                        fillUnpaidLines.Add( salesItems[i] );
                    }
                }

                // fillItem runs only on the children just appended, not on the line at the current
                // index.
                foreach( var innerItem in fillUnpaidLines.Count > afterCount ? fillUnpaidLines.TakeLast( fillUnpaidLines.Count - afterCount ) : Array.Empty<InvoiceItem>() )
                {
                    fillItem( innerItem );
                }

                // The unpaid amounts are recomputed over the whole list on every outer step. The
                // child sums come from all invoice items, not only those in this chunk.
                foreach( var innerItem in fillUnpaidLines )
                {
                    // The unpaid amount is the line amount minus the sum over the line's child
                    // lines. A line without children keeps its full amount. A null sum counts as 0.
                    var amount = invoice.Items!.Where( it => innerItem.SalesItemId != null && it.ParentSaleId == innerItem.SaleId && it.ParentSalesItemId == innerItem.SalesItemId ).Sum( it => it.Amount ) ?? 0;
                    // For example, a line of 100 with child lines of 30 and 20 gets an unpaid
                    // amount of 50. A line whose own Amount is null keeps a null unpaid amount.
                    innerItem.UnpaidAmount = innerItem.Amount == null
                        ? null
                        : (innerItem.Amount ?? 0) - amount;
                }
            }

            // Each collected line gets a new-item update, then its missing account type and income
            // fields are filled from the preferences. Lines whose description starts with the
            // fixed fee prefix skip that filling.
            foreach( var item in fillUnpaidLines )
            {
                updates.Add( new SetInvoiceItemNewModelUpdate( item ) );
                if( item.Description?.StartsWith( "Gebühr der Zahlungsaufford." ) == true )
                    continue;

                var preferences = item.AccountId == recommendationReminderDebtorCategoryPreferences?.RecommendationReminderAccountId && item.OrgUnitId == recommendationReminderDebtorCategoryPreferences.RecommendationReminderOrgUnitId
                    ? recommendationReminderDebtorCategoryPreferences
                    : debtorCategoryPreferences;

                // Only null fields are filled, so values already on the line are kept.
                if( item.AccountType == null )
                    item.AccountType = preferences?.AccountType;

                if( item.IncomeAccountId == null )
                    item.IncomeAccountId = preferences?.IncomeAccountId;

                if( item.IncomeOrgUnitId == null )
                    item.IncomeOrgUnitId = preferences?.IncomeOrgUnitId;
            }

            // Position 0 is passed for every chunk's InsertInvoiceItems update.
            updates.Add( new InsertInvoiceItemsModelUpdate( 0, fillUnpaidLines ) );
        }

        // The invoice data, the current address and the customer participant are always set again,
        // even when the address does not change.
        updates.Add( new SetInvoiceData( invoice.Data! ) );
        updates.Add( new SetInvoiceAddressIdModelUpdate( invoice.AddressId!.Value, invoice.AddressId ) );
        updates.Add( new SetInvoiceParticipantModelUpdate( customer.Id, customer, customer.Obligor! ) );
        // A new address is applied only if it differs from the current one and appears among the
        // invoice's actor addresses. Otherwise the request is ignored without an error.
        if( addressId != null && invoice.AddressId != addressId.Value )
        {
            var newAddress = ( invoice.ActorData?.Addresses ?? Array.Empty<Address>() ).FirstOrDefault( it => it.Id == addressId );
            if( newAddress != null )
            {
                // The previous address id is passed along with the new one, and the participant
                // update that follows comes after the address change.
                updates.Add( new SetInvoiceAddressIdModelUpdate( newAddress.Id, invoice.AddressId ) );
                updates.Add( new SetInvoiceParticipantModelUpdate( customer.Id, customer, customer.Obligor! ) );
            }
        }

        updates.Add( new InvoiceNoteModelUpdate { Note = note } );

        // With automatic payment, or when email invoicing is off, the due date is cleared to
        // the templated date. Otherwise the fixed due date is set.
        if( obligor.AutoPaymentEnabled == true || obligor.EnableInvoicingByEmail == false )
        {
            updates.Add( new SetInvoicePaymentDueDateModelUpdate()
            {
                PaymentDueDate = null,
                PaymentDueDateIsTemplatedDate = true
            } );
        }
        else
        {
            var dueDate = await invoiceClient.GetInvoiceOutstandingAmountPaymentDueDateAsync();

            updates.Add( new SetInvoicePaymentDueDateModelUpdate()
            {
                PaymentDueDate = dueDate.UnwrapValue(),
                PaymentDueDateIsTemplatedDate = false
            } );
        }

        return updates;
    }

    /// <summary>
    /// Sends all updates in their list order as a single update command for the invoice and returns
    /// the unwrapped result.
    /// </summary>
    private async Task<UpdateInvoiceResult> saveInvoice( int invoiceId, List<IModelUpdateContract<InvoiceModificationContext>> updates, IAppContainer clients )
    {
        var client = ((IQualaraAppContainer)clients).Resolve<IInvoiceApiServiceAsyncClient>();
        var response = await client.UpdateInvoiceAsync( new UpdateInvoiceCommand
        {
            EntityId = invoiceId,
            ModelUpdates = updates
        } );

        return response.UnwrapValue();
    }
}
