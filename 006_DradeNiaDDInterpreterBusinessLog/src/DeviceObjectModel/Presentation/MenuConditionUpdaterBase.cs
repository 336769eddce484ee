using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    /// <summary>
    /// Abstract base for the resolution of Menu visibility from the Value of Parameter
    /// </summary>
    abstract class MenuConditionUpdaterBase : IUpdater
    {
        private readonly Dictionary<byte, List<Menu>> _updateTargets;

        /// <summary>
        /// Check if the key matches the actual parameter value (by ignoring the fact of accessor availability)
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        protected abstract bool IsKeyMatchesParameterValue(PrimitiveParameter parameter, byte key);

        protected MenuConditionUpdaterBase()
        {
            _updateTargets = new Dictionary<byte, List<Menu>>();
        }

        /// <summary>
        /// Updates the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <exception cref="System.ArgumentNullException">
        /// </exception>
        public void Update(PrimitiveParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (parameter.DataPackageItem == null)
            {
                throw new ArgumentNullException("parameter", "Property: DataPackageItem is null.");
            }

            //at the beginning nullify all menus (to consider also device replication value)
            foreach (KeyValuePair<byte, List<Menu>> updateTarget in _updateTargets)
            {
                // All non-matching menus are switched off first, so a menu listed under both a
                // matching and a non-matching value ends up active.
                if (!IsKeyMatchesParameterValue(parameter, updateTarget.Key))
                {
                    foreach (Menu updateMenu in updateTarget.Value)
                    {
                        updateMenu.Active = false;
                    }
                }
            }

            //now give it another chance with all positively matching items (about value)
            foreach (KeyValuePair<byte, List<Menu>> updateTarget in _updateTargets)
            {
                if (IsKeyMatchesParameterValue(parameter, updateTarget.Key))
                {
                    foreach (Menu updateMenu in updateTarget.Value)
                    {
                        updateMenu.Active = true;
                    }
                }
            }
        }

        /// <summary>
        /// Duplicate menus for one value are not filtered out; the same menu can appear more than
        /// once in the list.
        /// </summary>
        public virtual void AddUpdateCondition(byte value, Menu menu)
        {
            if (!_updateTargets.ContainsKey(value))
            {
                var updateMenus = new List<Menu>();
                _updateTargets.Add(value, updateMenus);
            }
            _updateTargets[value].Add(menu);
        }
    }
}
