/*
 * Generic base for presenters that show and edit a value of type T as a single line of text.
 * Subclasses supply Parse, ToText, the current and replication values and a test, and this class
 * wires them into the PrimitivePresenter hooks. Entered text passes through Parse before it is
 * tested or stored. Formatting returns empty text for write-only presenters and when no value is
 * available. The class is also its own reporter, so the reported text matches the formatted value.
 */
using System;
using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Common part of the presenters whose value is edited as one text: the value, display and
    /// device texts, and the test and write of an entered text through Parse.
    /// </summary>
    public abstract class TextValuePresenter<T> : PrimitivePresenter, IPrimitiveItemReporter
    {
        private readonly PrimitiveParameter _primitiveParameter;

        protected TextValuePresenter(PrimitiveParameter parameter)
            : base(parameter)
        {
            _primitiveParameter = parameter;
        }

        public override EditorType EditorType
        {
            get { return EditorType.Text; }
        }

        public override IPrimitiveItemReporter Reporter
        {
            get { return this; }
        }

        public string ReportValue
        {
            get { return FormatValue(); }
        }

        protected abstract T CurrentValue { get; set; }

        protected abstract T ReplicationValue { get; }

        protected abstract ParameterState TestValue(T value);

        /// <summary>
        /// Throws FormatException or ArgumentException for text that gives no value.
        /// </summary>
        protected abstract T Parse(string text);

        protected abstract string ToText(T value);

        /// <summary>
        /// Only FormatException and ArgumentException count as unparsable input and give Invalid;
        /// any other exception is rethrown. A parsed value is judged by the subclass's TestValue,
        /// and both paths pass the parameter's Active flag to TestItemState.
        /// </summary>
        protected internal override ItemState TestEngineeringValue(string testValue)
        {
            T value;
            try
            {
                value = Parse(testValue);
            }
            catch (Exception exception)
            {
                if (!(exception is FormatException) && !(exception is ArgumentException))
                {
                    // A bare throw keeps the original stack trace of the exception.
                    throw;
                }
                return TestItemState(_primitiveParameter.Active, ParameterState.Invalid);
            }
            return TestItemState(_primitiveParameter.Active, TestValue(value));
        }

        protected override void SetEngineeringValue(string engineeringValue)
        {
            // Exceptions from Parse propagate unchanged here, and the parsed value is assigned
            // without first going through TestValue.
            CurrentValue = Parse(engineeringValue);
        }

        protected override IDiscreteValue[] FormatValueRestrictions()
        {
            // Text presenters offer no discrete choices, so this returns an empty array rather
            // than null.
            return new IDiscreteValue[] { };
        }

        protected override string FormatValue()
        {
            if (IsWriteOnlyPresenter() || !IsValueAvailable())
            {
                return string.Empty;
            }
            return ToText(CurrentValue);
        }

        protected override string FormatDisplayValue()
        {
            return FormatValue();
        }

        protected override string FormatDeviceReplicationValue()
        {
            if (IsWriteOnlyPresenter() || !IsDeviceReplicationValueAvailable())
            {
                return string.Empty;
            }
            return ToText(ReplicationValue);
        }

        protected override string[] FormatAllValueRestrictions()
        {
            // The only restriction is the subclass's value help text, which for the date and span
            // presenters is the "min - max" range.
            return new[] { FormatValueHelpText() };
        }
    }
}
