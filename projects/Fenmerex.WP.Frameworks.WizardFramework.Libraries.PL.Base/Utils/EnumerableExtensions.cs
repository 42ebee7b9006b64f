using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Utils
{
    /// <summary>
    /// Helpers to wrap identifiable items as Selectable and to gather their ids.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Converts to <see cref="Selectable{T}"/>
        /// </summary>
        /// <typeparam name="T">Where T implements IIdentifiable</typeparam>
        /// <param name="list">The list</param>
        /// <returns><see cref="Selectable{T}"/></returns>
        public static IEnumerable<Selectable<T>> ToSelectable<T>(this IEnumerable<T> list)
            where T : IIdentifiable
        {
            // Deferred: the Selectable wrappers are built only when enumerated, and again on each
            // enumeration, so each pass yields new wrappers.
            return list.Select(item => new Selectable<T>(item));
        }
        /// <summary>
        /// Ids of selected items
        /// </summary>
        /// <typeparam name="T">Where T implements ISelectableId</typeparam>
        /// <param name="list">The list</param>
        /// <returns>A list of ids</returns>
        public static IList<int> ToSelectedIds<T>(this IEnumerable<T> list)
            where T : ISelectableId
        {
            // Takes the Id of every item passed in without checking Selected; callers filter to
            // the selected items first.
            return list.Select(item => item.Id).ToList();
        }
    }
}
