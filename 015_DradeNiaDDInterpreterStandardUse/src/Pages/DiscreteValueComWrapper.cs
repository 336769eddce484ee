/*
 * Wraps another IDiscreteValue and passes DisplayValue and EngineeringValue through unchanged. The
 * only added behavior is ToString, which returns the engineering value.
 */
using BasicComponents.BasicDeviceModel.Presentation;
using System.Globalization;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal class DiscreteValueComWrapper : IDiscreteValue
    {
        private readonly IDiscreteValue _discreteValue;

        public DiscreteValueComWrapper(IDiscreteValue discreteValue)
        {
            _discreteValue = discreteValue;
        }

        /// <summary>
        /// Formats the wrapped EngineeringValue with the current culture, so a null engineering
        /// value yields an empty string rather than null.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}", _discreteValue.EngineeringValue);
        }

        #region IDiscreteValue Members

        public string DisplayValue
        {
            get { return _discreteValue.DisplayValue; }
        }

        public string EngineeringValue
        {
            get { return _discreteValue.EngineeringValue; }
        }

        #endregion IDiscreteValue Members
    }
}
