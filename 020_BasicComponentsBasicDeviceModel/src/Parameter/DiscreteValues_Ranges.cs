/*
 * Named value constraints for parameters: each class derives from ValueConstraintBase and holds
 * either one allowed Value or an inclusive Min/Max pair, for signed and unsigned 64-bit integers,
 * single and double floats, and Boolean. The presenters read them to match a value against a
 * constraint and show the constraint's Name. Nothing here checks that Min is at most Max.
 */
namespace BasicComponents.BasicDeviceModel.Parameter
{
    public class NamedSignedIntegerValueRange : ValueConstraintBase
    {
        public long Max
        {
            get;
            set;
        }
        public long Min
        {
            get;
            set;
        }
    }

    public class NamedSingleDiscreteValue : ValueConstraintBase
    {
        public float Value
        {
            get;
            set;
        }
    }

    public class NamedUnsignedIntegerDiscreteValue : ValueConstraintBase
    {
        public ulong Value
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The unsigned-integer presenter treats both bounds as inclusive, so Min 1 and Max 5 match the
    /// values 1 through 5.
    /// </summary>
    public class NamedUnsignedIntegerValueRange : ValueConstraintBase
    {
        public ulong Max
        {
            get;
            set;
        }
        public ulong Min
        {
            get;
            set;
        }
    }

    public class NamedBooleanDiscreteValue : ValueConstraintBase
    {
        public bool Value
        {
            get;
            set;
        }

    }

    public class NamedDoubleDiscreteValue : ValueConstraintBase
    {
        public double Value
        {
            get;
            set;
        }
    }

    public class NamedDoubleValueRange : ValueConstraintBase
    {
        public double Max
        {
            get;
            set;
        }
        public double Min
        {
            get;
            set;
        }
    }

    public class NamedSignedIntegerDiscreteValue : ValueConstraintBase
    {
        public long Value
        {
            get;
            set;
        }
    }

    public class NamedSingleValueRange : ValueConstraintBase
    {
        public float Max
        {
            get;
            set;
        }
        public float Min
        {
            get;
            set;
        }      
    }
}
