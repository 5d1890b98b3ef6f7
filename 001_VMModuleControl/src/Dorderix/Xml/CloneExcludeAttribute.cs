using System;

namespace Dorderix.Xml
{
    /// <summary>
    /// Marks a field that Clone and CompareValues leave out when asked to exclude marked fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class CloneExcludeAttribute : Attribute
    {
    }
}
