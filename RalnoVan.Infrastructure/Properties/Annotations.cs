using System;

namespace RalnoVan.Infrastructure.Properties
{
    /// <summary>
    /// Code-analysis annotation: the marked value is never null. No effect at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
