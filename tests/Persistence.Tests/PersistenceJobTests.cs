/*
 * Runs each PersistenceCommands routine with an empty argument array and expects a return value of
 * 0. Each routine's own checks decide whether the run succeeds, and any other return value fails
 * the matching test.
 */
using System;
using System.IO;
using ContainerExample.Commands;
using ContainerExample.ProjectStores;
using Fdt.Dtm.Network;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.ProjectConversion;
using Xunit;
using V400 = OEMFDTContainer.Runtime.Persistence.Version400;

namespace Persistence.Tests
{
    public class PersistenceJobTests
    {
        [Fact]
        public void SaveLoad400_RoundTripsAndRejectsCorruptionAndForeignTypes()
        {
            // An empty array means that no command-line arguments are passed.
            Assert.Equal(0, PersistenceCommands.SaveLoad400(new string[0]));
        }

        [Fact]
        public void ConvertOld_Converts30AndReadable2xData()
        {
            Assert.Equal(0, PersistenceCommands.ConvertOld(new string[0]));
        }

        [Fact]
        public void MigrateProject_CopiesBothStoresAndHonoursCancel()
        {
            Assert.Equal(0, PersistenceCommands.MigrateProject(new string[0]));
        }
    }
}
