/*
 * Finds the supplier actor named by the step's SupplierIdentifier parameter and gathers e-mail
 * addresses for it. The constructor reads the identifier and account number from the step settings
 * and resolves the actor API client. Lookups go through ResolveSupplierOrNull, which queries by
 * identifier under the Supplier role and caches a found actor in _supplier. The Supplier property
 * throws when nothing is found, while TryGetSupplier reports it as false. CollectSupplierEmails
 * prefers an explicit SupplierEmail parameter over the supplier's stored addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using JetBrains.Annotations;

namespace Qualara.SyncTool.Actions
{
    /// <summary>
    /// This helper is used to process Actor related Actions
    /// </summary>
    public class SupplierProvider
    {
        private readonly IActorApiServiceClient _actorsClient;
        /// <summary>
        /// Cache of the resolved supplier. It stays null after a failed lookup, so each later call
        /// queries the API again.
        /// </summary>
        private Actor? _supplier;
        private readonly StepSettings _settings;

        /// <summary>
        /// using the Identifier to find Actor by Identifier 
        /// </summary>
        [CanBeNull]
        public string SupplierIdentifier { get; set; }

        [CanBeNull]
        public int? SupplierAccountNumber { get; set; }

        [CanBeNull]
        public Actor? Supplier => GetSupplier();

        public SupplierProvider(IAppContainer appContainer, StepSettings settings)
        {
            // The cast assumes the container is an IQualaraAppContainer; any other implementation
            // throws InvalidCastException here.
            _actorsClient = ((IQualaraAppContainer)appContainer).Resolve<ActorApiServiceClient>();
            _settings = settings;

            SupplierIdentifier = settings.GetParameterValue(nameof(SupplierIdentifier));
            SupplierAccountNumber = settings.GetIntParameterValueOrNull(nameof(SupplierAccountNumber));
        }

        private Actor GetSupplier()
        {
            var supplier = ResolveSupplierOrNull();
            if (supplier != null)
                return supplier;

            // When SupplierIdentifier is null, string concatenation leaves just the message
            // prefix.
            throw new Exception("Supplier not found " + SupplierIdentifier);
        }

        public bool TryGetSupplier(out Actor? supplier)
        {
            supplier = ResolveSupplierOrNull();
            return supplier != null;
        }

        private Actor? ResolveSupplierOrNull()
        {
            if (_supplier != null)
                return _supplier;

            // Asks for this one identifier under the Supplier role and loads the field set,
            // e-mails, addresses and payment info together with the actor.
            var results = ActorIdentifiers.GetActorsByIdentifiersCompat(_actorsClient, new GetActorsByIdentifiersRequest()
            {
                RoleSystemName = "Supplier",
                Identifiers = new[] { SupplierIdentifier },
                PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Emails | ActorProperties.Addresses | ActorProperties.PaymentInfo
            }).UnwrapValue();
            // Failed per-identifier results are dropped before the lookup, so a supplier whose
            // entry failed counts as not found. SupplierIdentifier must not be null here, because
            // Dictionary.TryGetValue rejects a null key.
            _ = results.Where(res => res.IsSuccess())
                       .ToDictionary(res => res.Key, res => res.UnwrapValue())
                       .TryGetValue(SupplierIdentifier, out var supplier);
            _supplier = supplier;

            return _supplier;
        }

        public List<string> CollectSupplierEmails()
        {
            // An explicit SupplierEmail setting wins, and then the supplier is not looked up at
            // all.
            var email = _settings.GetParameterValue("SupplierEmail");
            var supplierEmails = new List<string>();

            if (!string.IsNullOrWhiteSpace(email))
            {
                supplierEmails.Add(email);
            }
            else
            {
                // When no supplier is found the list stays empty instead of throwing, unlike the
                // Supplier property.
                if (TryGetSupplier(out Actor supplier))
                {
                    supplierEmails.AddRange(supplier.Emails.ToList(supplierEmail => supplierEmail.Email.Address));
                }
            }

            return supplierEmails;
        }
    }
}
