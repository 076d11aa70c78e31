/*
 * Lazily flattens trees: all roots come first, then each root's descendants in depth-first order,
 * with each node ahead of its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ActiveRoles.Common.Services
{
    public static class ArsTraverseExtensions
    {
        public static IEnumerable<T> TraverseCollection<T>(
            this IEnumerable<T> rootNodes,
            Func<T, IEnumerable<T>> children)
        {
            foreach (T node in rootNodes)
                yield return node;
            // The roots are enumerated a second time here, so rootNodes must yield the same items
            // on both passes.
            foreach (T node in rootNodes)
            {
                foreach (T n in children(node).SelectMany(c => TraverseSingle(c, children)))
                    yield return n;
            }
        }

        public static IEnumerable<T> TraverseSingle<T>(
            this T rootNode,
            Func<T, IEnumerable<T>> children)
        {
            yield return rootNode;
            foreach (T node in children(rootNode).SelectMany(n => TraverseSingle(n, children)))
                yield return node;
        }
    }
}
