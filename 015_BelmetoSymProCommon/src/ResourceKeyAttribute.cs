using System;

namespace Belmeto.SymProCommon
{
    /// <summary>
    /// Names the string resource that gives an enum member its display text (read by
    /// EnumExtensions.GetResourceKeyID).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ResourceKeyAttribute : Attribute
    {
        public ResourceKeyAttribute(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        public string ResourceKey { get; }
    }
}
