// Stand-in for the host application's string-table marker; see README.
using System;

namespace LanlaZa.Globalization
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MultilanguageStringsAttribute : Attribute
    {
        public MultilanguageStringsAttribute(string resourceName = null)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; }
    }
}
