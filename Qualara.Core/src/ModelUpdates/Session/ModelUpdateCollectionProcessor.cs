/*
 * Finds an item in an entity list by id or by predicate, then deletes or updates it. Deletion goes
 * through the injected delete processor, and the item is also removed from the in-memory list.
 * Lookups take the first match, and a null or empty list throws before any search.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.DeleteProcessing;

namespace Qualara.Core.ModelUpdates.Session
{
    public class ModelUpdateCollectionProcessor<TItem> where TItem : class, IDomainEntity
    {
        private readonly IDomainEntityDeleteProcessor<TItem> _deleteProcessor;

        public ModelUpdateCollectionProcessor(IDomainEntityDeleteProcessor<TItem> deleteProcessor)
        {
            _deleteProcessor = deleteProcessor;
        }

        /// <summary>
        /// Null and empty lists throw with different messages. A missing id throws
        /// EntityNotExistsException rather than InvalidOperationException. validationCheck runs
        /// before anything is deleted, so it can throw to stop the deletion.
        /// </summary>
        public void DeleteListItemById(int itemId, IList<TItem> list, System.Action<TItem> validationCheck = null)
        {
            if (list == null)
            {
                throw new System.InvalidOperationException($"List is null");
            }

            if (!list.Any())
            {
                throw new System.InvalidOperationException($"List is empty");
            }

            var item = list.FirstOrDefault(it => it.Id == itemId);

            if (item == null)
            {
                throw Contract.Api.Response.Exceptions.EntityNotExistsException.Create<TItem>(itemId);
            }

            if (validationCheck != null)
            {
                validationCheck(item);
            }

            DoDeleteListItem(list, item);
        }

        /// <summary>
        /// Unlike the by-id form, a null list and an empty list both report "List is empty". A miss
        /// throws with the caller's notFoundMessage.
        /// </summary>
        public void DeleteListItem(System.Func<TItem, bool> predicate, IList<TItem> list, string notFoundMessage)
        {
            if (list == null || !list.Any())
            {
                throw new System.InvalidOperationException($"List is empty");
            }

            var item = list.FirstOrDefault(predicate);

            if (item == null)
            {
                throw new System.InvalidOperationException(notFoundMessage);
            }

            DoDeleteListItem(list, item);
        }

        /// <summary>
        /// The delete processor runs first. If it throws, the item stays in the list, so the list
        /// and the store do not disagree about that item.
        /// </summary>
        private void DoDeleteListItem(IList<TItem> list, TItem item)
        {   
            _deleteProcessor.Delete(item.Id);
            list.Remove(item);
        }

        /// <summary>
        /// Example: itemId 7 with no match throws "Item with Id = 7 not found in list".
        /// </summary>
        public TItem UpdateListItemById(IList<TItem> list, int itemId, System.Action<TItem> update)
        {
            return UpdateListItem(list, x => x.Id == itemId, update, $"Item with Id = {itemId} not found in list");
        }
        
        /// <summary>
        /// Only the first item matching the predicate is updated, and that same instance is
        /// returned. Nothing is saved here.
        /// </summary>
        public TItem UpdateListItem(IList<TItem> list, System.Func<TItem, bool> predicate, System.Action<TItem> update, string notFoundMessage)
        {
            if (list == null || !list.Any())
            {
                throw new System.InvalidOperationException($"List is empty");
            }

            var item = list.FirstOrDefault(predicate);

            if (item == null)
            {
                throw new System.InvalidOperationException(notFoundMessage);
            }

            update(item);
            return item;
        }
    }
}
