/*
 * Replaces datatype references throughout a parsed device description with the actual datatype
 * objects from its datatype collection. Setup first indexes the collection by id. Then every named
 * complex datatype, every variable, the direct parameter reference and each process data input and
 * output have their reference items swapped in place. Because the swapped-in objects are the same
 * instances held in the collection, and those are themselves resolved in the first loop, chains of
 * references end up fully resolved.
 */
using System.Collections.Generic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    public class ReferenceResolver_IODD_1_0_1
    {
        /// <summary>
        /// Maps datatype id to the datatype object; filled by Setup and read by every resolving
        /// overload.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, DatatypeT> _dataTypeReferences;
        
        public ReferenceResolver_IODD_1_0_1()
        {
            this._dataTypeReferences = new System.Collections.Generic.Dictionary<string, DatatypeT>();
        }
        
        /// <summary>
        /// Resolve datatype references.
        /// </summary>
        public void ResolveReferences(IODevice device)
        {
            if ((device == null)) {
                throw new System.ArgumentNullException("device");
            }
            DatatypeCollectionT dataTypes = device.ProfileBody.DeviceFunction.DatatypeCollection;
            if ((dataTypes == null)) {
                return;
            }
            // Must precede all lookups; an id missing from the map makes the indexer throw
            // KeyNotFoundException.
            this.Setup(dataTypes);
            // An empty collection leaves nothing to point at, so the remaining parts are skipped.
            if ((this._dataTypeReferences.Count > 0)) {
                DatatypeT[] dataTypeArray = dataTypes.Datatype;
                if ((dataTypeArray != null)) {
                    foreach (DatatypeT datatype in dataTypeArray) {
                        // Simple types pass null through the cast and are ignored by the overload.
                        this.ResolveReferences((datatype as ComplexDatatypeT));
                    }
                }
                VariableCollectionT variables = device.ProfileBody.DeviceFunction.VariableCollection;
                if ((variables.Variable != null)) {
                    foreach (VariableT variable in variables.Variable) {
                        this.ResolveReferences(variable);
                    }
                }
                // resolve reference in direct parameter
                if ((variables.StdDirectParameterRef != null)) {
                    this.ResolveReferences(variables.StdDirectParameterRef);
                }
                if ((device.ProfileBody.DeviceFunction.ProcessDataCollection.ProcessData != null)) {
                    foreach (ProcessDataT processData in device.ProfileBody.DeviceFunction.ProcessDataCollection.ProcessData) {
                        if ((processData.ProcessDataIn != null)) {
                            this.ResolveReferences(processData.ProcessDataIn);
                        }
                        if ((processData.ProcessDataOut != null)) {
                            this.ResolveReferences(processData.ProcessDataOut);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Handles a data item whose type is either a reference or an inline type; an inline record
        /// or array still has its own members resolved.
        /// </summary>
        private void ResolveReferences(DataItemT dataItemT)
        {
            if ((dataItemT == null)) {
                throw new System.ArgumentNullException("dataItemT");
            }
            // Exact type comparison, so only items that are precisely a datatype reference are
            // replaced.
            if ((dataItemT.Item.GetType() == typeof(DatatypeRefT))) {
                DatatypeRefT refT = ((DatatypeRefT)(dataItemT.Item));
                string id = refT.datatypeId;
                dataItemT.Item = this._dataTypeReferences[id];
            } else {
                this.ResolveReferences((dataItemT.Item as ComplexDatatypeT));
            }
        }
        
        /// <summary>
        /// Resolves one level inside a record or array; other complex types and null are left
        /// unchanged.
        /// </summary>
        private void ResolveReferences(ComplexDatatypeT dataType)
        {
            if ((dataType == null)) {
                return;
            }
            RecordT recordType = (dataType as RecordT);
            if ((recordType != null)) {
                // Each record item is handled on its own, so a record mixing inline types and
                // references only has its references replaced.
                foreach (RecordItemT item in recordType.RecordItem) {
                    if ((item.Item.GetType() == typeof(DatatypeRefT))) {
                        DatatypeRefT refT = ((DatatypeRefT)(item.Item));
                        string id = refT.datatypeId;
                        item.Item = this._dataTypeReferences[id];
                    }
                }
            } else {
                ArrayT arrayT = (dataType as ArrayT);
                if (((arrayT != null) 
                            && (arrayT.Item.GetType() == typeof(DatatypeRefT)))) {
                    DatatypeRefT refT = ((DatatypeRefT)(arrayT.Item));
                    string id = refT.datatypeId;
                    arrayT.Item = this._dataTypeReferences[id];
                }
            }
        }

        /// <summary>
        /// Datatype ids must be unique in the collection, since Dictionary.Add throws on a repeated
        /// key.
        /// </summary>
        private void Setup(DatatypeCollectionT dataTypeCollectionT)
        {
            if ((dataTypeCollectionT == null)) {
                throw new System.ArgumentNullException("dataTypeCollectionT");
            }
            foreach (DatatypeT t in dataTypeCollectionT.Datatype) {
                this._dataTypeReferences.Add(t.id, t);
            }
        }
    }
}
