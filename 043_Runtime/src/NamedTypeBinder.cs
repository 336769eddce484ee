using System;

/// <summary>
/// This class is used to limit the types which are allowed to be deserializable.
/// It maps a single known type name to a fixed type.
/// </summary>
internal class NamedTypeBinder : WhiteListTypeBinderBase
{
    private readonly string m_TypeName;
    private readonly Type m_Type;

    /// <summary>
    /// The mapping is fixed at construction; only an exact, case-sensitive match of typeName uses
    /// it.
    /// </summary>
    internal NamedTypeBinder(string typeName, Type type)
    {
        m_TypeName = typeName;
        m_Type = type;
    }

    protected override Type BindToTypeUnsafe(string assemblyName, string typeName)
    {
        if (typeName == m_TypeName)
        {
            return m_Type;
        }

        // Any other name falls through to normal resolution, which can return null.
        return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
    }
}
