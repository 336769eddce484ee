/*
 * Collects a device model's parameters into one DataPackage, created from the id given to the
 * constructor. AddParameter gives each parameter the shared infrastructure and marks it active,
 * then sends it on by type. A primitive parameter adds its data package item under its Id. A
 * complex parameter is walked recursively, so only primitive leaves end up in the package. Any
 * other ParameterBase gets configured but adds nothing.
 */
using System;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Manages all the parameters which are part of a device model.
    /// </summary>
    public class ParameterManager
    {
        private readonly DataPackage _dataPackage;
        private readonly IDeviceModelInfrastructure _infrastructure;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="infrastructure">
        /// The infrastructure.
        /// </param>
        /// <param name="id">
        /// The identifier.
        /// </param>
        public ParameterManager(IDeviceModelInfrastructure infrastructure, string id)
        {
            _infrastructure = infrastructure;
            _dataPackage = new DataPackage(id);
        }

        /// <summary>
        /// Adds a parameter to the <see cref="DataPackage"/> and the <see cref="ParameterManager"/>.
        /// </summary>
        /// <param name="parameter">
        /// The parameter to be added.
        /// </param>
        public void AddParameter(ParameterBase parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // Only the parameter passed in gets the infrastructure and Active here; the recursive
            // walk below does not set them on sub-parameters.
            parameter.DeviceModelInfrastructure = _infrastructure;
            parameter.Active = true;

            var primitiveParameter = parameter as PrimitiveParameter;
            var complexParameter = parameter as ComplexParameter;

            if (primitiveParameter != null)
            {
                AddParameterToDataPackage(primitiveParameter);
            }
            else if (complexParameter != null)
            {
                AddParameterToDataPackage(complexParameter);
            }
        }

        internal DataPackage DataPackage
        {
            get { return _dataPackage; }
        }

        private void AddParameterToDataPackage(PrimitiveParameter primitiveParameter)
        {
            // The shown parameters return their connected value as DataPackageItem, which stays
            // null until ConnectValue runs, so adding a parameter before connecting it puts
            // nothing in the package.
            if (primitiveParameter.DataPackageItem != null)
            {
                _dataPackage.Add(primitiveParameter.DataPackageItem, primitiveParameter.Id);
            }
        }

        private void AddParameterToDataPackage(ComplexParameter complexParameter)
        {
            // Depth-first: for complex A holding p1 and complex B holding p2, p1 is added, then
            // p2.
            foreach (var parameter in complexParameter.SubParameters)
            {
                var primitiveParameter = parameter as PrimitiveParameter;
                var complexParameter1 = parameter as ComplexParameter;

                if (primitiveParameter != null)
                {
                    AddParameterToDataPackage(primitiveParameter);
                }
                else if (complexParameter1 != null)
                {
                    AddParameterToDataPackage(complexParameter1);
                }
            }
        }
    }
}
