namespace Fdt.ClrExtension.Common.Messages
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This method pass the Equals and GetHashCode methods of Object class to use.
    /// </summary>
    public class ObjectReferenceEqualityComparer : IEqualityComparer<ObjectReference>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        public bool Equals(ObjectReference x, ObjectReference y)
        {
            if (x == null || y == null)
            {
                return false;
            }
            return (x.Id == y.Id);
        }

        /// <summary>
        /// the hash function for the ObjectReference type.
        /// </summary>
        public int GetHashCode(ObjectReference obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return obj.Id.GetHashCode();
        }
    }
}
