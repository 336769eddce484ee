/*
 * Replaces DatatypeRef entries in a deserialized description with the DatatypeT objects they name,
 * which are kept in one dictionary per instance. The standard-definitions overload fills the
 * dictionary and resolves the standard variables. The device overload then adds the device's own
 * datatypes and walks its datatypes, variables, direct parameter overlay and process data. The
 * private overloads look only one level deep: a data item's Item, a record's items or an array's
 * element type.
 */
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    /// <summary>
    /// Replaces datatype references with the shared definitions they name. The standard
    /// definitions are resolved first on the same instance, so a device description can name
    /// their datatypes as well as its own. Lookups are keyed by datatype id.
    /// </summary>
    public class ReferenceResolver_IODD_1_1
    {
        /// <summary>
        /// Grows with every Setup call and is never cleared, so one instance can take each datatype
        /// collection only once.
        /// </summary>
        private readonly Dictionary<string, DatatypeT> _dataTypeReferences = new Dictionary<string, DatatypeT>();

        /// <summary>
        /// Registers the datatypes of the standard definitions and resolves the references of
        /// the standard variables.
        /// </summary>
        public void ResolveReferences(IODDStandardDefinitionsT standardDefinitions)
        {
            if (standardDefinitions == null) {
                throw new System.ArgumentNullException("standardDefinitions");
            }
            this.Setup(standardDefinitions.DatatypeCollection);
            if (standardDefinitions.VariableCollection != null && standardDefinitions.VariableCollection.Variable != null) {
                foreach (IODDStandardVariableT variable in standardDefinitions.VariableCollection.Variable) {
                    this.ResolveReferences(variable);
                }
            }
        }

        /// <summary>
        /// Resolve datatype references of the device description.
        /// </summary>
        public void ResolveReferences(IODevice device)
        {
            if (device == null) {
                throw new System.ArgumentNullException("device");
            }
            DeviceFunctionT deviceFunction = device.ProfileBody.DeviceFunction;
            this.Setup(deviceFunction.DatatypeCollection);
            // With no datatypes registered from either source, no reference can be looked up, so
            // the walk is skipped.
            if (this._dataTypeReferences.Count == 0) {
                return;
            }
            if (deviceFunction.DatatypeCollection != null && deviceFunction.DatatypeCollection.Datatype != null) {
                foreach (DatatypeT datatype in deviceFunction.DatatypeCollection.Datatype) {
                    // Simple datatypes give null here, which the complex-type overload passes
                    // over; this resolves references inside the device's own records and arrays.
                    this.ResolveReferences(datatype as ComplexDatatypeT);
                }
            }
            VariableCollectionT variables = deviceFunction.VariableCollection;
            if (variables.Variable != null) {
                foreach (VariableT variable in variables.Variable) {
                    this.ResolveReferences(variable);
                }
            }
            if (variables.DirectParameterOverlay != null) {
                this.ResolveReferences(variables.DirectParameterOverlay);
            }
            // ProcessDataCollection is dereferenced directly; only its array may be null.
            if (deviceFunction.ProcessDataCollection.ProcessData != null) {
                foreach (ProcessDataT processData in deviceFunction.ProcessDataCollection.ProcessData) {
                    if (processData.ProcessDataIn != null) {
                        this.ResolveReferences(processData.ProcessDataIn);
                    }
                    if (processData.ProcessDataOut != null) {
                        this.ResolveReferences(processData.ProcessDataOut);
                    }
                }
            }
        }

        private void ResolveReferences(DataItemT dataItemT)
        {
            DatatypeRefT refT = dataItemT.Item as DatatypeRefT;
            if (refT != null) {
                // The reference is swapped for the registered object itself, not a copy, so all
                // users of one datatype share it; an unknown id throws KeyNotFoundException.
                dataItemT.Item = this._dataTypeReferences[refT.datatypeId];
            } else {
                // An inline datatype is checked one level down; a simple one arrives as null and
                // changes nothing.
                this.ResolveReferences(dataItemT.Item as ComplexDatatypeT);
            }
        }

        /// <summary>
        /// Resolves one level: record items and array element types.
        /// </summary>
        private void ResolveReferences(ComplexDatatypeT dataType)
        {
            RecordT recordType = dataType as RecordT;
            if (recordType != null) {
                foreach (RecordItemT item in recordType.RecordItem) {
                    DatatypeRefT refT = item.Item as DatatypeRefT;
                    // Only items holding a DatatypeRef change; an inline SimpleDatatype stays as
                    // it is.
                    if (refT != null) {
                        item.Item = this._dataTypeReferences[refT.datatypeId];
                    }
                }
                return;
            }
            ArrayT arrayT = dataType as ArrayT;
            if (arrayT != null && arrayT.Item is DatatypeRefT) {
                arrayT.Item = this._dataTypeReferences[((DatatypeRefT)arrayT.Item).datatypeId];
            }
        }

        private void Setup(DatatypeCollectionT dataTypeCollectionT)
        {
            // A missing collection or a null Datatype list registers nothing.
            if (dataTypeCollectionT == null || dataTypeCollectionT.Datatype == null) {
                return;
            }
            foreach (DatatypeT t in dataTypeCollectionT.Datatype) {
                // Duplicate ids throw ArgumentException.
                this._dataTypeReferences.Add(t.id, t);
            }
        }
    }
}
