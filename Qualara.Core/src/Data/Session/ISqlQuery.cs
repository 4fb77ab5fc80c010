/*
 * Result sequence that is both enumerable and an IListSource, with async materialization to a list
 * or to the first element.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Data.Session
{
	public interface ISqlQuery<TElement> : IEnumerable<TElement>, IListSource
	{
		Task<List<TElement>> ToListAsync();

		Task<TElement> FirstAsync();
	}
}
