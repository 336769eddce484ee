/*
 * Exercises parameters, their presenters, persistence and edit locking of a device model built on
 * TestHost and TestDeviceModel. Each test creates parameters, connects each to a PrimitiveValue
 * and adds it to the model's combined scope. Values are then set either on the parameter directly
 * or as text through a presenter. Parameter setters throw on values out of range or without write
 * access. Presenters instead report bad text through an ActiveInvalid state and leave the value
 * unchanged. Persistence goes through the host's Store and a temporary export file; the last tests
 * cover edit-mode tokens and nanosecond date arithmetic.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Datatypes;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using Xunit;

namespace DeviceModel.Tests
{
    public class DeviceModelTests
    {
        /// <summary>
        /// xUnit constructs the class for each test, so each test gets a new host and model and no
        /// parameter carries over between tests.
        /// </summary>
        private readonly TestHost _host = new TestHost();
        private readonly TestDeviceModel _model;

        public DeviceModelTests()
        {
            _model = new TestDeviceModel(_host.Infrastructure);
        }

        /// <summary>
        /// Builds a read-write unsigned parameter of the given bit width. The parameter keeps its
        /// value in the connected PrimitiveValue.
        /// </summary>
        private UnsignedIntegerParameter Unsigned(string id, ushort bitLength)
        {
            var parameter = new UnsignedIntegerParameter { Id = id, BitLength = bitLength, AccessRights = ParameterAccessRights.ReadWrite };
            parameter.ConnectValue(new PrimitiveValue<ulong>());
            return parameter;
        }

        private void Add(ParameterBase parameter)
        {
            _model.CombinedScope.ParameterManager.AddParameter(parameter);
        }

        [Fact]
        public void ValueOutOfRangeGivesInvalidStateAndIsNotTaken()
        {
            var parameter = Unsigned("V_Speed", 8);
            parameter.AddAllowedValueRange(10, 100, "Range");
            Add(parameter);
            parameter.Value = 50;

            // TestValue only classifies a candidate against the range and the current 50. 200 lies
            // outside 10..100 and is Invalid, 60 differs and is Changed, 50 is equal and is
            // Unchanged.
            Assert.Equal(ParameterState.Invalid, parameter.TestValue(200));
            Assert.Equal(ParameterState.Changed, parameter.TestValue(60));
            Assert.Equal(ParameterState.Unchanged, parameter.TestValue(50));
            // Assigning out of range throws and keeps 50.
            Assert.Throws<ArgumentOutOfRangeException>(() => parameter.Value = 200);
            Assert.Equal(50UL, parameter.Value);

            var presenter = new UnsignedIntegerPresenter(parameter) { AccessRights = ItemAccessRights.ReadWrite };
            // TrySetValue marks the presenter ActiveInvalid for "200". SetValue with the same text
            // does not reach the parameter either.
            presenter.TrySetValue("200");
            Assert.Equal(ItemState.ActiveInvalid, presenter.State);
            presenter.SetValue("200");
            Assert.Equal(50UL, parameter.Value);
        }

        [Fact]
        public void WriteProtectedParameterRejectsValue()
        {
            var parameter = Unsigned("V_Locked", 8);
            Add(parameter);
            // The rights are lowered after adding, and the setter checks them on the write.
            parameter.AccessRights = ParameterAccessRights.ReadOnly;
            Assert.Throws<UnauthorizedAccessException>(() => parameter.Value = 1);
        }

        [Fact]
        public void UnsignedPresenterShowsAndParsesDecimalHexadecimalAndBinary()
        {
            var parameter = Unsigned("V_Flags", 8);
            Add(parameter);
            parameter.Value = 0x1F;
            var presenter = new UnsignedIntegerPresenter(parameter) { AccessRights = ItemAccessRights.ReadWrite };

            // 0x1F shows as "31" in decimal. Hex shows "1F h", and binary groups four digits
            // padded to the 8-bit length, so 42 shows as "0010 1010 b".
            Assert.Equal("31", presenter.Value);
            presenter.NumberSystem = NumberSystem.Hexadecimal;
            Assert.Equal("1F h", presenter.Value);
            presenter.SetValue("2A h");
            Assert.Equal(42UL, parameter.Value);

            presenter.NumberSystem = NumberSystem.Binary;
            Assert.Equal("0010 1010 b", presenter.Value);
            // Input is accepted with the same suffix and spacing the presenter writes.
            presenter.SetValue("1000 0001 b");
            Assert.Equal(0x81UL, parameter.Value);
        }

        /// <summary>
        /// For an 8-bit parameter, hex 1FF (511) and binary 1 0000 0000 (256) both exceed 255, and
        /// XY is not hex. Each case leaves the value at 7.
        /// </summary>
        [Theory]
        [InlineData(NumberSystem.Hexadecimal, "1FF")]
        [InlineData(NumberSystem.Binary, "1 0000 0000")]
        [InlineData(NumberSystem.Hexadecimal, "XY")]
        public void InputBeyondBitLengthOrMalformedIsAnInputError(NumberSystem numberSystem, string input)
        {
            var parameter = Unsigned("V_Byte", 8);
            Add(parameter);
            parameter.Value = 7;
            var presenter = new UnsignedIntegerPresenter(parameter) { AccessRights = ItemAccessRights.ReadWrite, NumberSystem = numberSystem };

            presenter.TrySetValue(input);
            Assert.Equal(ItemState.ActiveInvalid, presenter.State);
            presenter.SetValue(input);
            Assert.Equal(7UL, parameter.Value);
        }

        [Fact]
        public void SignedPresenterExtendsTheSignOfHexadecimalInput()
        {
            var parameter = new SignedIntegerParameter { Id = "V_Offset", BitLength = 8, AccessRights = ParameterAccessRights.ReadWrite };
            parameter.ConnectValue(new PrimitiveValue<long>());
            Add(parameter);
            parameter.Value = -1;
            var presenter = new SignedIntegerPresenter(parameter) { AccessRights = ItemAccessRights.ReadWrite, NumberSystem = NumberSystem.Hexadecimal };

            // -1 in 8 bits shows as FF. Input "80", with no suffix, is read as hex, and with bit 7
            // set it becomes -128.
            Assert.Equal("FF h", presenter.Value);
            presenter.SetValue("80");
            Assert.Equal(-128L, parameter.Value);
        }

        [Fact]
        public void SinglePresenterShowsAFloatWhoseExponentIsShiftedPastTheMantissa()
        {
            // The float format is looked up in the language table under the presenter type's full
            // name plus ".FloatFormat". The test registers "{0:G}" there for English.
            _host.Language.AddStringEntry("en", typeof(NumericPresenter).FullName + ".FloatFormat", "{0:G}");
            var parameter = new SingleParameter { Id = "V_Gain", AccessRights = ParameterAccessRights.ReadWrite };
            parameter.ConnectValue(new PrimitiveValue<float>());
            Add(parameter);
            parameter.Value = 1.5e-7f;
            var presenter = new SinglePresenter(parameter) { AccessRights = ItemAccessRights.ReadWrite };

            // The shown text, parsed with the current culture, must give back the same float.
            Assert.Equal(1.5e-7f, Convert.ToSingle(presenter.Value, CultureInfo.CurrentCulture));
        }

        [Fact]
        public void TransformedInputThatDoesNotParseIsAnInputError()
        {
            var unsigned = Unsigned("V_Scaled", 8);
            var signed = new SignedIntegerParameter { Id = "V_ScaledOffset", BitLength = 8, AccessRights = ParameterAccessRights.ReadWrite };
            signed.ConnectValue(new PrimitiveValue<long>());
            var single = new SingleParameter { Id = "V_ScaledGain", AccessRights = ParameterAccessRights.ReadWrite };
            single.ConnectValue(new PrimitiveValue<float>());
            Add(unsigned);
            Add(signed);
            Add(single);
            // One transformer with factor 0.5 is shared by all three presenters.
            var scaling = new LinearTransformer { ScalingFactor = 0.5m };
            NumericPresenter[] presenters =
            {
                new UnsignedIntegerPresenter(unsigned) { AccessRights = ItemAccessRights.ReadWrite, ValueTransformer = scaling },
                new SignedIntegerPresenter(signed) { AccessRights = ItemAccessRights.ReadWrite, ValueTransformer = scaling },
                new SinglePresenter(single) { AccessRights = ItemAccessRights.ReadWrite, ValueTransformer = scaling },
            };

            foreach (var presenter in presenters)
            {
                // 1e400 lies beyond the range of double, decimal and float, so each presenter must
                // flag it after the transform.
                presenter.TrySetValue("1e400");
                Assert.Equal(ItemState.ActiveInvalid, presenter.State);
            }
        }

        [Fact]
        public void DataPackageIsSavedAsFormat20AndLoadedBack()
        {
            var plain = Unsigned("V_Plain", 16);
            // CreateStructuredId builds the id of sub-item 2 of V_Rec, which the saved XML shows
            // as "V_Rec~2".
            var recordItem = Unsigned(IdHelper.CreateStructuredId("V_Rec", 2), 8);
            var time = new DateTimeParameter { Id = "V_Time", AccessRights = ParameterAccessRights.ReadWrite };
            time.ConnectValue(new PrimitiveValue<HighGranularityDateTime>());
            Add(plain);
            Add(recordItem);
            Add(time);
            _model.RegisterCombinedScopeForPersistence();
            plain.Value = 1000;
            recordItem.Value = 5;
            time.Value = new HighGranularityDateTime(2021, 3, 4, 5, 6, 7, 123456789);

            // The save writes the package as XML text into the host store under the key
            // "CombinedData".
            _model.PersistenceManager.SaveInterpreterDataSet();
            string saved = _host.Store["CombinedData"];
            Assert.Contains("persistenceFormat=\"2.0\"", saved);
            Assert.Contains("id=\"V_Rec~2\"", saved);

            // The values are overwritten before loading, so the assertions can only pass if the
            // values come back from the store.
            plain.Value = 1;
            recordItem.Value = 1;
            time.Value = new HighGranularityDateTime(2000, 1, 1, 0, 0, 0, 0);
            _model.PersistenceManager.LoadInterpreterDataSet();
            Assert.Equal(1000UL, plain.Value);
            Assert.Equal(5UL, recordItem.Value);
            Assert.Equal(new HighGranularityDateTime(2021, 3, 4, 5, 6, 7, 123456789), time.Value);
        }

        [Fact]
        public void Format10IdsAreMigratedToTildeIds()
        {
            // The format 1.0 package names the record item "V_Rec_2", and loading maps it to
            // "V_Rec~2". "V_My_Name" exists as written and keeps its id.
            var recordItem = Unsigned("V_Rec~2", 8);
            var underscoreName = Unsigned("V_My_Name", 8);
            Add(recordItem);
            Add(underscoreName);
            _model.RegisterCombinedScopeForPersistence();
            _host.Store["CombinedData"] = "<PersistedDataPackage id=\"CombinedData\" persistenceFormat=\"1.0\">"
                + "<PersistedDataPackageItem id=\"V_Rec_2\" value=\"9\" />"
                + "<PersistedDataPackageItem id=\"V_My_Name\" value=\"4\" /></PersistedDataPackage>";

            _model.PersistenceManager.LoadInterpreterDataSet();
            Assert.Equal(9UL, recordItem.Value);
            Assert.Equal(4UL, underscoreName.Value);
        }

        [Fact]
        public void ExportedDataSetIsImportedOnlyForTheSameDevice()
        {
            var parameter = Unsigned("V_Plain", 16);
            Add(parameter);
            parameter.Value = 77;
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                // The export stores the identity arguments with the data. An import whose second
                // identity argument differs (9999 against 1234) changes nothing and leaves one
                // message. The matching import restores 77.
                _model.PersistenceManager.ExportInterpreterDataSet(file, "310", "1234", "P1", "Dev.xml");
                parameter.Value = 1;
                _model.PersistenceManager.ImportInterpreterDataSet(file, "310", "9999", "P1", "Dev.xml");
                Assert.Equal(1UL, parameter.Value);
                Assert.Single(_host.Messages);

                _model.PersistenceManager.ImportInterpreterDataSet(file, "310", "1234", "P1", "Dev.xml");
                Assert.Equal(77UL, parameter.Value);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A test subclass that reaches the protected presenter lists and
        /// CreateEditModeAdministrator of ItemPresenterGroup, with the given presenter as its only
        /// member.
        /// </summary>
        private class LockableGroup : ItemPresenterGroup
        {
            public LockableGroup(IDeviceModelInfrastructure infrastructure, IItemPresenter presenter)
                : base(infrastructure)
            {
                PresentersInternal.Add(presenter);
                OrderedChildPresenterGroupsAndPresentersInternal.Add(presenter);
            }

            public IEditModeAdministration Lock(string token)
            {
                return CreateEditModeAdministrator(token);
            }
        }

        /// <summary>
        /// A minimal accessor whose SafeMode the presenter sets when the accessor is registered.
        /// </summary>
        private class Accessor : IPresenterAccessor
        {
            public string AccessControlToken { get; set; }
            public EditorType EditorType { get { return EditorType.Text; } }
            public bool SafeMode { get; set; }
            public void RefreshState() { }
        }

        [Fact]
        public void EditApartmentGivesWriteAccessOnlyToAccessorsWithItsToken()
        {
            var parameter = Unsigned("V_Edit", 8);
            Add(parameter);
            var presenter = new UnsignedIntegerPresenter(parameter) { AccessRights = ItemAccessRights.ReadWrite };
            var early = new Accessor { AccessControlToken = "A" };
            presenter.RegisterAccessor(early);
            // An accessor registered before any lock stays in safe mode, even with token A.
            Assert.True(early.SafeMode);

            var group = new LockableGroup(_host.Infrastructure, presenter);
            Assert.NotNull(group.Lock("A"));
            var owner = new Accessor { AccessControlToken = "A" };
            var other = new Accessor { AccessControlToken = "B" };
            presenter.RegisterAccessor(owner);
            presenter.RegisterAccessor(other);

            // Once a group locks with A, an accessor registered with A gets write access and one
            // with B stays safe.
            Assert.False(owner.SafeMode);
            Assert.True(other.SafeMode);
            // After a second group locks with B, a B accessor registered later is still in safe
            // mode.
            new LockableGroup(_host.Infrastructure, presenter).Lock("B");
            var late = new Accessor { AccessControlToken = "B" };
            presenter.RegisterAccessor(late);
            Assert.True(late.SafeMode);
        }

        [Fact]
        public void HighGranularityValuesKeepNanoseconds()
        {
            var start = new HighGranularityDateTime(2021, 12, 31, 23, 59, 59, 999999999);
            var end = new HighGranularityDateTime(2021, 12, 31, 23, 59, 59, 999999999);
            // Adding 2 ns to the last nanosecond of 2021 carries into 2022 at nanosecond 1. The
            // difference between the two values is then 2 ns.
            end.AddSecondsAndNanoseconds(0, 2);
            Assert.Equal(2022, end.Year);
            Assert.Equal(1, end.Nanosecond);
            Assert.True(end > start);
            Assert.Equal(2, (end - start).Nanosecond);
            // The arguments are days, hours, minutes, seconds and nanoseconds, as the comparison
            // below shows. A negative hours value is rejected.
            Assert.Throws<InvalidEnumArgumentException>(() => new HighGranularityTimeSpan(1, -2, 0, 0, 0));
            Assert.Equal(63750431167UL, new HighGranularityDateTime(2021, 3, 4, 5, 6, 7, 123456789).TotalSeconds);
            Assert.Equal(146781575913UL, new HighGranularityDateTime(4652, 4, 28, 19, 58, 33, 0).TotalSeconds);

            var parameter = new DateTimeSpanParameter { Id = "V_Span", AccessRights = ParameterAccessRights.ReadWrite };
            parameter.ConnectValue(new PrimitiveValue<HighGranularityTimeSpan>());
            Add(parameter);
            var presenter = new DateTimeSpanPresenter(parameter) { AccessRights = ItemAccessRights.ReadWrite };
            // "1.02:03:04.5" reads as days.hours:minutes:seconds with a fraction. The .5 becomes
            // 500000000 ns and is shown again with all nine digits.
            presenter.SetValue("1.02:03:04.5");
            Assert.Equal(new HighGranularityTimeSpan(1, 2, 3, 4, 500000000), parameter.Value);
            Assert.Equal("1.02:03:04.500000000", presenter.Value);
        }
    }
}
