using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that ILDasm should be suppressed.
    /// </summary>
    public sealed class SuppressIldasmAttribute : Attribute
    {
    }
}
