#region Designer generated code

using System;
using System.Diagnostics.CodeAnalysis;

namespace LanlaLor.DAL.RefitInternalGenerated
{
    /// <summary>
    /// Prevents annotated elements from being removed by code shrinking
    /// </summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage (
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor
        | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event
        | AttributeTargets.Interface | AttributeTargets.Delegate)]
    sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets whether to preserve all members in a class (all properties for example),
        /// or just the class itself
        /// </summary>
        public bool AllMembers;

        /// <summary>
        /// Gets or sets whether the preserved member is a required condition is to preserve the member that this attribute annotates
        /// </summary>
        public bool Conditional;
    }
}
#pragma warning restore
#endregion
