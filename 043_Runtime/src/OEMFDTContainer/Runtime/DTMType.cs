/*
 * DTM kinds as stored in engineering data; DtmEngineeringData maps each one to and from
 * DtmCategory.
 */
namespace OEMFDTContainer.Runtime
{
    public enum DTMType
    {
        communication = 0,

        gateway = 1,

        block = 2,

        module = 3,

        device = 4
    }
}
