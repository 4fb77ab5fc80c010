/*
 * Processes draft purchase invoices for a list of supplier identifier and invoice number pairs. It
 * first looks up all suppliers in one batched call, then, for each pair, finds the supplier's
 * purchase invoices by supplier reference and processes the ones still in draft. It counts each
 * successful processing and collects readable error messages instead of stopping at the first
 * problem. All service calls run inside a token scope taken from the active session.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai.DemoData
{
    /// <summary>
    /// Processes draft purchase invoices via the standard purchase invoice services. Resolves the
    /// suppliers by their identifier and processes each draft purchase invoice found by its
    /// supplier reference.
    /// </summary>
    public sealed class DemoPurchaseInvoiceProcessor
    {
        private readonly ModelController _modelController;
        private readonly IPurchaseInvoiceApiServiceClient _purchaseInvoiceApiServiceClient;
        private readonly IActorApiServiceClient _actorApiServiceClient;

        public DemoPurchaseInvoiceProcessor(ModelController modelController)
        {
            _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
            // Both service clients are resolved once, here, so the model controller must already
            // be able to supply them when this object is built.
            _purchaseInvoiceApiServiceClient = _modelController.Resolve<IPurchaseInvoiceApiServiceClient>();
            _actorApiServiceClient = _modelController.Resolve<IActorApiServiceClient>();
        }

        /// <summary>
        /// Processes the given purchase invoices (identified by their supplier identifier and
        /// supplier reference) and returns a <see cref="DemoPurchaseProcessResult"/>.
        /// </summary>
        public DemoPurchaseProcessResult Process(
            IReadOnlyList<(string SupplierIdentifier, string InvoiceNumber)> invoices)
        {
            List<string> errors = new List<string>();

            // An empty list returns a zero count right away, without opening a token scope or
            // calling any service.
            if (invoices.Count == 0)
            {
                return new DemoPurchaseProcessResult(0, errors);
            }

            // The scope makes the service calls below run with the active session's token and ends
            // when the result is returned.
            using (TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token))
            {
                // Resolve the suppliers by their identifier.
                Dictionary<string, Actor> suppliers = ResolveSuppliers(invoices.Select(it => it.SupplierIdentifier));

                int processedCount = 0;

                foreach ((string supplierIdentifier, string invoiceNumber) in invoices)
                {
                    // Empty identifiers, unknown suppliers and failed lookups are all absent from
                    // the dictionary, so each gives one error here and its invoice is skipped.
                    if (!suppliers.TryGetValue(supplierIdentifier, out Actor? supplier))
                    {
                        errors.Add($"Supplier '{supplierIdentifier}' could not be resolved — purchase invoice " +
                            $"'{invoiceNumber}' not processed.");
                        continue;
                    }

                    // Find the purchase invoice(s) of the supplier with this supplier reference.
                    IList<PurchaseInvoice> purchaseInvoices = _purchaseInvoiceApiServiceClient
                        .GetPurchaseInvoicesBySupplierReference(
                            new GetPurchaseInvoicesBySupplierReferenceRequest
                            {
                                SupplierActorId = supplier.Id,
                                SupplierReference = invoiceNumber
                            })
                        .UnwrapValue();

                    // One supplier reference can match several invoices, and each draft one is
                    // processed and counted on its own, so the count can exceed the number of
                    // input pairs. When nothing matches, no error is recorded.
                    foreach (PurchaseInvoice purchaseInvoice in purchaseInvoices)
                    {
                        // Invoices in any other state are skipped without an error and are not
                        // counted.
                        if (purchaseInvoice.State != PurchaseInvoiceState.Draft)
                        {
                            continue;
                        }

                        Response<Core.Contract.Api.Response.Result.Unit> processResult = _purchaseInvoiceApiServiceClient
                            .ProcessPurchaseInvoice(new ProcessPurchaseInvoiceCommand
                            {
                                PurchaseInvoiceId = purchaseInvoice.Id
                            });

                        // A failure is recorded and the loop moves on, so one bad invoice does not
                        // block the rest.
                        if (processResult.IsFailed)
                        {
                            errors.Add($"Purchase invoice '{invoiceNumber}' (id {purchaseInvoice.Id}) could not be " +
                                $"processed: {processResult.Error}");
                            continue;
                        }

                        processedCount++;
                    }
                }

                return new DemoPurchaseProcessResult(processedCount, errors);
            }
        }

        private Dictionary<string, Actor> ResolveSuppliers(IEnumerable<string> supplierIdentifiers)
        {
            // Empty and repeated identifiers are removed so each supplier is requested once; for
            // example, "A", "A" and "" become just "A".
            List<string> identifiers = supplierIdentifiers.Where(it => !String.IsNullOrEmpty(it)).Distinct().ToList();
            if (identifiers.Count == 0)
            {
                return new Dictionary<string, Actor>();
            }

            // This single batched lookup is limited to actors with the Supplier role.
            IList<KeyedResult<string, Actor>> results = _actorApiServiceClient.GetActorsByIdentifiers(
                new GetActorsByIdentifiersRequest
                {
                    Identifiers = identifiers,
                    PropertiesToLoad = ActorProperties.FieldSet,
                    RoleSystemName = "Supplier"
                }).UnwrapValue();

            // Only successful results are kept, keyed by the requested identifier, so any supplier
            // not found is simply missing from the dictionary.
            return results
                .Where(it => it.ResultCode == GetResultCode.Success)
                .ToDictionary(it => it.Key, it => it.UnwrapValue());
        }
    }
}
