/*
 * Chooses the converters used to upgrade stored project data. The adapter converter is the same
 * type for every call. The engineering data converter is picked by source version.
 * GetProjectEngineeringDataVersion finds that version by trial: it deserializes the bytes as V300,
 * then V310, then V320, and returns the first one that does not throw. Bytes that match none of
 * them raise NotImplementedException.
 */
using System;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.Version300;
using OEMFDTContainer.Runtime.Persistence.Version310;
using OEMFDTContainer.Runtime.Persistence.Version320;
using OEMFDTContainer.Runtime.Persistence.Version400;

namespace OEMFDTContainer.Runtime.Persistence.ProjectConversion
{
    public class DbAdapterConverterFactory : IDbAdapterConverterFactory
    {
        public IDbAdapterConverter CreateDbAdapterConverter(IRuntimeFrame runtimeFrame)
        {
            return new FdtDbAdapterConverter(runtimeFrame);
        }

        public IEngineeringDataConverter CreateEngineeringDataConverter(IRuntimeFrame runtimeFrame,
            EngineeringDataVersions sourceVersion)
        {
            // V2X is never returned by GetProjectEngineeringDataVersion, so callers must
            // learn that version some other way.
            switch (sourceVersion)
            {
                // V2X data is read with the Version300 project type, so the version check below
                // would report such bytes as V300.
                case EngineeringDataVersions.V2X:
                    return new EngineeringDataConverterFromV2X(runtimeFrame);
                case EngineeringDataVersions.V300:
                    return new DtmEngineeringDataConverter(runtimeFrame);
                case EngineeringDataVersions.V310:
                    return new DefaultEngineeringDataConverter(runtimeFrame);
                case EngineeringDataVersions.V320:
                    return new EngineeringDataConverterFromV320(runtimeFrame);
                default:
                    // Any version without a converter here, including any later one, fails with
                    // the version name as the message.
                    throw new NotImplementedException(sourceVersion.ToString());
            }
        }

        public EngineeringDataVersions GetProjectEngineeringDataVersion(byte[] projectData)
        {
            // The order matters: if bytes happen to deserialize under more than one format, the
            // earliest check wins. V300 is always tried first.
            if (IsVersion300ProjectData(projectData))
            {
                return EngineeringDataVersions.V300;
            }
            if (IsVersion310ProjectData(projectData))
            {
                return EngineeringDataVersions.V310;
            }
            if (IsVersion320ProjectData(projectData))
            {
                return EngineeringDataVersions.V320;
            }

            throw new NotImplementedException("Unknown EngineeringDataVersions");
        }

        /// <summary>
        /// Any exception counts as "not this version", so the whole deserialization is tried and
        /// its result is thrown away.
        /// </summary>
        private bool IsVersion300ProjectData(byte[] projectData)
        {
            try
            {
                // The V300 and V310 types deserialize into a fresh instance. The V320 type in the
                // last check uses a static Deserialize that returns a new object.
                var tmpData = new Version300.ProjectEngineeringData();
                tmpData.Deserialize(projectData);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool IsVersion310ProjectData(byte[] projectData)
        {
            try
            {
                var tmpData = new Version310.ProjectEngineeringData();
                tmpData.Deserialize(projectData);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool IsVersion320ProjectData(byte[] projectData)
        {
            try
            {
                // Only whether this throws matters; the returned object is discarded.
                Version320.ProjectEngineeringData.Deserialize(projectData);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
