/*
 * Request handler for soft-deletable entities whose list queries leave out rows that carry a
 * DeleteInfo timestamp.
 */
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Data.Session;
using Qualara.Core.ServiceImpl.Requests;
using Qualara.Core.ServiceImpl.Requests.Queries;

namespace Qualara.Core.MarkAsDeleted
{
    /// <summary>
    /// RequestHandler, фильтрует только записи (без удаленных)
    /// </summary>
    public class MarkableAsDeletedRequestHandler<T> : RequestHandler<T> where T : class, IDomainEntity, IMarkableAsDeleted
    {
        public MarkableAsDeletedRequestHandler(IDbScopeContext dbScopeContext) : base(dbScopeContext)
        {
        }

        protected override void ModifyListQuery(ListQuery<T> query)
        {
            base.ModifyListQuery(query);

            // The base modifications are applied first; At == null is the same condition that
            // WhereIsNotDeleted uses.
            query.WithFilter(x => x.Where(item => item.DeleteInfo.At == null));
        }
    }
}
