// Stand-in for Odin Inspector (not its code): the one attribute that the library uses. It only
// titles a group of fields in the inspector and does nothing else.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TitleAttribute : Attribute
    {
        public TitleAttribute(string title)
        {
        }
    }
}
