// Stand-in for the host application's collection helpers; see README.
using System.Collections.Generic;

namespace LanlaZa.DataStructures
{
    public static class ListExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                list.Add(item);
            }
        }
    }
}
