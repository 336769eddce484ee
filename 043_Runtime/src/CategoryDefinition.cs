/*
 * Pairs one bus category with an optional list of its physical layers. The constructor rejects a
 * null category and copies the given layers into a fresh FdtList. An empty layer list is stored as
 * null.
 */
using System;
using System.Collections.Generic;
using Fdt;
using Fdt.Dtm.Network;

/// <summary>
/// This class holds a bus category together with its physical layers, as they are
/// read from the bus protocol info of our old projects.
/// </summary>
internal sealed class CategoryDefinition
{
    private BusCategory busCategory;
    private FdtList<PhysicalLayer> physicalLayer;

    public CategoryDefinition(BusCategory busCategory, IEnumerable<PhysicalLayer> physicalLayers)
        : base()
    {
        if (busCategory == null)
            throw new ArgumentNullException("busCategory");

        this.SetCategory(busCategory);

        if (physicalLayers != null)
        {
            var physicalLayerInfoList = new FdtList<PhysicalLayer>();
            physicalLayerInfoList.AddRange(physicalLayers);

            // The layers are copied, so later changes to the caller's sequence do not affect this
            // object. An empty sequence ends up as null here, just like a null argument, so
            // GetPhysicalLayers can return null.
            this.SetPhysicalLayers(CheckListElements(physicalLayerInfoList));
        }
    }

    public BusCategory GetCategory()
    {
        return this.busCategory;
    }

    public void SetCategory(BusCategory value)
    {
        this.busCategory = value;
    }

    public FdtList<PhysicalLayer> GetPhysicalLayers()
    {
        return this.physicalLayer;
    }

    public void SetPhysicalLayers(FdtList<PhysicalLayer> value)
    {
        this.physicalLayer = value;
    }

    private FdtList<T> CheckListElements<T>(FdtList<T> list)
                where T : FdtDatatype<T>
    {
        // Null and empty lists are both mapped to null; any other list is returned as the same
        // instance.
        if (list == null || list.Count <= 0)
            return null;

        return list;
    }
}
