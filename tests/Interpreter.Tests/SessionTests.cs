/*
 * Builds sessions without starting communication on the test IODD files and inspects the device
 * model the interpreter derives from them: variables, process data, maintenance menus, value
 * limits and access rights. Each test creates its session on a fresh DtmHost. The session is
 * terminated in a finally block, so a failed assertion still ends it before the host is disposed.
 */
using System;
using System.Linq;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using IoddDtmDevice;
using Xunit;

namespace Interpreter.Tests
{
    public class SessionTests
    {
        /// <summary>
        /// Each row pairs an IODD file with a variable and its index, the min and max of the first
        /// parameter menu item, and how many of the four maintenance menus exist: four for the
        /// sensor, two for the valve.
        /// </summary>
        [Theory]
        [InlineData("EHR-TestSensor-20261201-IODD1.1.xml", "V_Setpoint", 64, "0", "1000", 4)]
        [InlineData("EHR-TestValve-20261201-IODD1.0.1.xml", "V_Opening", 64, "0", "100", 2)]
        public void SessionHasTheDeviceModelOfItsFile(string ddFileName, string variableId, int index, string min, string max, int maintenanceMenus)
        {
            using (var host = new DtmHost())
            {
                ISessionService sessions = host.Interpreter.SessionService;
                var environment = new SessionEnvironment(new IoLinkDevice(888, 4660), new PersistenceService());
                Guid id = sessions.CreateSession(environment, new SessionCreateContext(ddFileName, UserRole.Maintenance, DtmHost.English));
                try
                {
                    IDeviceFunctionScope scope = sessions.GetSessionById(id).Device.DeviceFunction.CombinedScope;
                    Assert.Equal(index, scope.Variables[variableId].Index);
                    // Both files define exactly one process data.
                    Assert.Equal(1, scope.ProcessDatas.Count);
                    Assert.Equal("Process data input", scope.ProcessDataMenu.ProcessDataInputMenu.NameTxt);

                    IMenuSet menuSet = scope.UserInterfaceInfo.GetMenuSet(UserRole.Maintenance);
                    IMenu[] menus = { menuSet.IdentificationMenu, menuSet.ParameterMenu, menuSet.ObservationMenu, menuSet.DiagnosisMenu };
                    // Menus a file does not define are null in the menu set, so counting the
                    // non-null entries gives the number defined.
                    Assert.Equal(maintenanceMenus, menus.Count(m => m != null));

                    // The limits of the first parameter item are compared as strings, for example
                    // 0 and 1000 for the sensor.
                    IPrimitiveItemPresenter presenter = menuSet.ParameterMenu.MenuItems.OfType<IPrimitiveItemPresenter>().First();
                    Assert.Equal(min, presenter.MinValue);
                    Assert.Equal(max, presenter.MaxValue);
                }
                finally
                {
                    sessions.TerminateSession(id);
                }
            }
        }

        [Fact]
        public void ReadOnlyVariablesAndMenuEntriesAreShownReadOnly()
        {
            using (var host = new DtmHost())
            {
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", new IoLinkDevice(888, 4660));
                try
                {
                    IMenuSet menuSet = session.Device.DeviceFunction.CombinedScope.UserInterfaceInfo.GetMenuSet(UserRole.Maintenance);
                    // V_Temperature is declared ro; the identification entries restrict to ro.
                    Assert.Equal(ItemAccessRights.ReadOnly, menuSet.ObservationMenu.MenuItems.OfType<IItemPresenter>().Single().AccessRights);
                    // Assert.All also passes when the menu has no item presenters.
                    Assert.All(menuSet.IdentificationMenu.MenuItems.OfType<IItemPresenter>(), p => Assert.Equal(ItemAccessRights.ReadOnly, p.AccessRights));
                }
                finally
                {
                    host.Interpreter.SessionService.TerminateSession(session.Id);
                }
            }
        }

        [Fact]
        public void MaximumValueInfoIsTheUpperLimitNotTheValue()
        {
            using (var host = new DtmHost())
            {
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", new IoLinkDevice(888, 4660));
                try
                {
                    // Menu order is relied on: position 2 must be V_Offset and position 3 V_Gain.
                    IItemPresenter[] parameters = session.Device.DeviceFunction.CombinedScope.UserInterfaceInfo.GetMenuSet(UserRole.Maintenance).ParameterMenu.MenuItems.OfType<IItemPresenter>().ToArray();
                    // V_Offset: integer -100..100, value 0; V_Gain: float without a range (its limit is the
                    // largest float), value 1.5.
                    Assert.Equal("100", parameters[2].GetAdditionalInfo("MaximumValue"));
                    Assert.Equal(((IPrimitiveItemPresenter)parameters[3]).MaxValue, parameters[3].GetAdditionalInfo("MaximumValue"));
                }
                finally
                {
                    host.Interpreter.SessionService.TerminateSession(session.Id);
                }
            }
        }
    }
}
