/*
 * Exercises the IxmeLix5 library through its public entry points: debug tracing, language lookup
 * with a form helper, control initialisation through the frame interfaces, XML signing and
 * verifying, resource reading and string splitting. Each test builds its own inputs, such as a
 * trace listener, temporary language files, a frame host, a temporary XML file or an in-memory
 * resx stream. The tracing test changes process-wide state, the trace listeners and the debug
 * level, and puts both back in a finally block so that other tests see them unchanged. The
 * language test reuses LanguageTests.MakeLanguageFiles and LanguageForm from the sibling file, so
 * their keys and control names must stay in step with this file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using IxmeLix5;
using PWID.Enumerations;
using PWID.Interfaces;
using Xunit;

namespace IxmeLix.Tests
{
    public class IxmeLix5Tests
    {
        /// <summary>
        /// Gathers everything written to Trace into one buffer so the test can search the combined
        /// text; Write and WriteLine both feed the same StringBuilder.
        /// </summary>
        private sealed class Collect : TraceListener
        {
            public readonly System.Text.StringBuilder Text = new System.Text.StringBuilder();
            public override void Write(string message) { Text.Append(message); }
            public override void WriteLine(string message) { Text.AppendLine(message); }
        }

        /// <summary>
        /// Writes one message at L0, one at L1 and one exception; with Level set to L0 the test
        /// expects the L0 message and the exception in the output, but not the L1 message.
        /// </summary>
        private sealed class Logged { public void Run() { PWDebug.ShowData(PWDebug.L0, "shown"); PWDebug.ShowData(PWDebug.L1, "hidden"); PWDebug.ShowException(new InvalidOperationException("boom")); } }

        [Fact]
        public void PWDebug_WritesUnderRegisteredNameUpToLevel()
        {
            var listener = new Collect();
            // Trace listeners are shared by the whole process, so this one is removed in finally;
            // otherwise later tests would keep writing into it.
            Trace.Listeners.Add(listener);
            // Saved first so that the process-wide debug level is restored even if Run throws.
            int level = PWDebug.Level;
            try
            {
                // Registers the bracketed prefix; the assertions expect "[LOGGED] shown", so
                // output written from Logged carries this name.
                PWDebug.AddDescriptorType(typeof(Logged), "LOGGED");
                PWDebug.Level = PWDebug.L0;
                new Logged().Run();
            }
            finally
            {
                PWDebug.Level = level;
                Trace.Listeners.Remove(listener);
            }
            string text = listener.Text.ToString();
            Assert.Contains("[LOGGED] shown", text);
            Assert.DoesNotContain("hidden", text);
            Assert.Contains("[LOGGED] EXCEPTION InvalidOperationException: boom", text);
        }

        /// <summary>
        /// Minimal system-information stub: only Path is given a value for clsLanguage, and every
        /// other setting returns an empty string.
        /// </summary>
        private sealed class SysInfo : IQuaneVelSystemInformation
        {
            public string Path { get; set; }
            public string CommonAppSettingsPath => "";
            public string KeySettings => "";
            public string LocalMachineRegistryPath => "";
            public string XSLTemplatePath => "";
            public string XMLTemplatePath => "";
        }

        [Fact]
        public void clsLanguage_ReadsBySectionAndKey_HelperSkipsNoLangControls()
        {
            // Uses a temporary folder holding ADDINLNG.ENG and ADDINLNG.GER and starts in English
            // (1033); the ENG file has no LanguageForm section, so the lookup returns the default
            // "Title".
            var language = new clsLanguage(new SysInfo { Path = LanguageTests.MakeLanguageFiles("ADDINLNG") }, "ADDINLNG", "PWHLPENG.CHM", "ENG", "English", 1033);
            Assert.Equal("Title", language.GetString("LanguageForm", "lblTitle", "Title"));
            using (var form = new LanguageForm())
            {
                // The NOLANG tag makes the helper skip this label: after the switch to German,
                // lblTitle still reads "Title" although the GER file has lblTitle=Titel.
                form.lblTitle.Tag = "NOLANG";
                using (new clsControlLanguageHelper(language, form, null))
                {
                    // With false, the lookup language changes but form texts do not: GetString
                    // gives "Titel" while tabFirst still reads "First". The call at 71, without
                    // the flag, does rewrite the form. The value 0x407 matches LCID=407 in the
                    // generated GER file.
                    Assert.True(language.SetLanguageLcid(0x407, false));
                    Assert.Equal("Titel", language.GetString("LanguageForm", "lblTitle", "Title"));
                    Assert.Equal("First", form.tabFirst.Text);
                    Assert.True(language.SetLanguageLcid(0x407));
                    Assert.Equal("Erste", form.tabFirst.Text);
                    Assert.Equal("Title", form.lblTitle.Text);
                }
            }
        }

        /// <summary>
        /// Test control that records in Seen what OnInitialized and OnLanguage receive, so that one
        /// string comparison checks everything the frame passed in.
        /// </summary>
        private class TestControl : ctrlPWBase
        {
            public string Seen;
            protected override bool OnInitialized()
            {
                // Lets a test force a failure during initialisation; the test expects the
                // exception from EndInitialise, not from BeginInitialise.
                if (UiTypInfo == "fail") throw new InvalidOperationException("no source");
                // Joins the source id, UI type, info text and whether Wnd is null, for example
                // "<id>|AUTWindow|info|True".
                Seen = Source.Id + "|" + UiTyp + "|" + UiTypInfo + "|" + (Wnd == null);
                return true;
            }
            /// <summary>
            /// Appends the language code, so the expected string also shows that OnLanguage ran
            /// after OnInitialized.
            /// </summary>
            protected override void OnLanguage() { Seen += "|lang " + Language; }
        }

        [Fact]
        public void ctrlPWBase_IsInitialisedThroughTheFrameInterfaces()
        {
            // ShowWindows=false keeps the host from showing windows; the kernel's project
            // collection supplies a real source object for the control.
            var host = new FrameHost.Host(AppDomain.CurrentDomain.BaseDirectory) { ShowWindows = false };
            var source = host.Kernel.Project.Collection[1];
            using (var ctrl = new TestControl())
            {
                IQuaneVelControl frame = ctrl;
                // Each Begin/End pair follows the IAsyncResult pattern; EndInitialise hands back
                // OnInitialized's result, which must be true here.
                Assert.True(frame.EndInitialise(frame.BeginInitialise(null, source, QuaneVelEnumUserinterfaceType.AUTWindow, "info", null, null)));
                Assert.True(frame.EndSetLanguage(frame.BeginSetLanguage(1031, null, null)));
                // Worked example: 1031 passed to BeginSetLanguage ends up as "|lang 1031" after
                // the fields recorded at initialisation.
                Assert.Equal(source.Id + "|AUTWindow|info|True|lang 1031", ctrl.Seen);
                // The same control is initialised again with "fail"; Begin returns normally, and
                // End raises the exception thrown inside OnInitialized.
                var failed = frame.BeginInitialise(null, source, QuaneVelEnumUserinterfaceType.AUTWindow, "fail", null, null);
                Assert.Throws<InvalidOperationException>(() => frame.EndInitialise(failed));
            }
        }

        // A self-signed test certificate with its key (PKCS#12, empty password), made with openssl for these tests.
        private const string TestPfx =
            "MIIGCQIBAzCCBc8GCSqGSIb3DQEHAaCCBcAEggW8MIIFuDCCArcGCSqGSIb3DQEHBqCCAqgwggKkAgEAMIICnQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMw" +
            "DgQIDpvGWOTOsyICAggAgIICcPJtvnAI1FV0gSK260lcTz4JrbtNdq77feUqCGu5xxM/+UDutB5tKjextCRCfY0FzUUcDJ6b4RmMZV2tEB7kzVQhZwJ5D2zy" +
            "ma0z2kwWLBdIUTB45M5f6p1UeGPzV6GANfsQk6Z5ICkgC8Xe1uTsKkmTv51e3HKamo39NB3DEBqAkdE0NR+eN6Juc4wwSU84foENxDC6J58dzDLNIif2NH5E" +
            "3Ehzk6/Otz6hC86+NXguVKyDiS04mRgvOcr6hS7Qno8ZPima6vIuaWnY3evQM95XhLxB/mdwWfZx2HpfoDmMf1TCfS63I5k51ZeXrG2l7/0fOYUqbyJpre/Q" +
            "eibotqthCdXk08uLM4qzq0j7fB/D9h6iwy1pXCJZK5Ti+4Sc8pX4R3hGs/Y8H6IvqxYgouMp9DwzgmBoHOpsWCM5PDgCrs40cq/qhX55H8GIQUShR2kcSwXg" +
            "ilM7espHhtZopq1D8UOXUSE7a6gQou1keAgwr9zO+tOBwJ/JTDC/9L+5MNztYxZNubopEqsZSar3wGytNJi7z74y6q7bEKSm20ndoMCBi86D10dslSCaeNUC" +
            "XJL/2PRsJUImgQDiYaWRB1GFM5kiAt1gyLeta9j4WJi0WUQITRh6vIhhEPwEwOSuxD2pef/bCjMXp3yustbZsXNaRCnIKI+49Wc7uFjdXZgt7UCU5KKo6gZ/" +
            "pa0RknQUjsoZ0whYy8q4P6Y6eEjScsZC1Ruz3pBZZf0fa0+sBAHBO9w2d55IvgD4t8lTRHrgHgIDLo4fsoWkvYsn7ghmS1vQmtxZOlpYWdhLGlSz1PZit+va" +
            "D+6Cxhlyb/usJXjpzDCCAvkGCSqGSIb3DQEHAaCCAuoEggLmMIIC4jCCAt4GCyqGSIb3DQEMCgECoIICpjCCAqIwHAYKKoZIhvcNAQwBAzAOBAgSfZ8oFj0X" +
            "xwICCAAEggKAjamWWnbg9Qa9WXaDrHMXZBZyoV5aNJZDWNXGEV/vti0gAiTfeQz9svTAkvnh7PNNYR1T1TkAZ2ZqSLySl9UpyB0DDebHYnG9w1Ieev73euRQ" +
            "FSxuT1rnqCO6bUIaOTsBjcL3fLE0VMZhteWVXNND5OXKZods4y2afp0h7Cvomq5ujhUArN9fGIVVcIOkk1H1g58TB700E10OZBwoyD8P8fygMyiy34BfJ1O0" +
            "Gdgk7f+ETTPNTWN10B765gBj2TtJMwa8sBCjFWNEHCSzBJX6Zu+KryF22nbGNOl7EqLEkJJtadnLMzMcU2OYx2mjQj8Mtm9of1RDt4xL/Wfuuu1odv3IV9OE" +
            "7LRcPctEACTLy5dV02VbuWgX3B5jhUK29vV1c2XCSH8Cr0zLyG7P85ywiXq3E/rEiP6BDVFhkhNUF3a50pH2CHsWORJPfT0sOBnect62fQSx5bpIV98rMPo7" +
            "/RiIk95axzakNXSmmSDCkoVawamv0HDnuW6lNVfYpI7YuC76QXHvWnPydFZXaYfgmvYX1SVk/V87C4yDBeObDRiQKwhLzF/H8wGewfqWwLuWPQlyDHIl3P+j" +
            "kxZ5/JbS7xNht2YR5v9W5NovFbPtBqurxTmaib01yJp2GL8aPCE1zWry2qeegWhUJTNBMEJKfpXw5pU1jhaPxksAm1Ew3ck/kmIhaSue/hl5AlvfIft2dFI7" +
            "1zFD6SheHALYFwljIfeuR4F2Yl4FIeGn+u1YlEIkMOLJGwcbe+SFJQSr3dnnDD9ulpDjoaUMyce950Q3ERNSxdgBx3zLAmJnxmuLlbUEVDaPbOA9iXUkjnZq" +
            "o1UegYHE9PaNhuikda2yh/9yPzElMCMGCSqGSIb3DQEJFTEWBBSGIeQkOOd+7j9ys9v8JgRMLOfKBDAxMCEwCQYFKw4DAhoFAAQUqDQ/ME09Mlx3jFaY34Ll" +
            "vOtXTvcECKMdBU7ADKRHAgIIAA==";

        [Fact]
        public void clsXmlSign_SignedFileVerifies_TamperedOneDoesNot()
        {
            // The signer gets the PKCS#12 data including its private key; the checker is built
            // from a PEM text of the public certificate alone, so it can verify but cannot sign.
            var signer = new clsCertificate(TestPfx);
            var cert = new X509Certificate2(Convert.FromBase64String(TestPfx));
            var checker = new clsCertificate("-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(cert.Export(X509ContentType.Cert)) + "\n-----END CERTIFICATE-----");
            // clsCertificate reports load errors through its Exception property instead of
            // throwing, so null here means both certificates loaded.
            Assert.Null(signer.Exception);
            Assert.Null(checker.Exception);

            // A random file name keeps parallel or repeated runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<PWUPDATEMANAGER><SERVER Address=\"http://127.0.0.1/\"/></PWUPDATEMANAGER>");
            // SignXml returns null on success and an error object otherwise; the file is signed in
            // place and is read back below.
            Assert.Null(new clsXmlSign(signer).SignXml(file));
            Assert.NotNull(new clsXmlSign(checker).SignXml(file));   // no private key

            // PreserveWhitespace keeps the document exactly as it was signed; reformatting
            // whitespace would change the signed content and could break verification.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(file);
            Assert.Null(new clsXmlSign(checker).VerifyXml(doc));
            ((XmlElement)doc.DocumentElement.FirstChild).SetAttribute("Address", "http://other/");
            // Changing one attribute after signing must make VerifyXml return an error.
            Assert.NotNull(new clsXmlSign(checker).VerifyXml(doc));
            // Text that is neither PKCS#12 Base64 nor PEM sets Exception rather than throwing from
            // the constructor.
            Assert.NotNull(new clsCertificate("not a certificate").Exception);
        }

        /// <summary>
        /// A serializable type the resource reader does not accept; it is used to check that stored
        /// objects of other types are refused.
        /// </summary>
        [Serializable]
        public class StoredSetting { public string Text = "x"; }

        /// <summary>
        /// Builds an in-memory resx holding a string "s", an int "i" set to 5 and one named extra
        /// resource; the bytes are taken after Generate has written the whole document.
        /// </summary>
        private static byte[] Resx(string name, object value)
        {
            var stream = new MemoryStream();
            using (var writer = new System.Resources.ResXResourceWriter(stream))
            {
                writer.AddResource("s", "text");
                writer.AddResource("i", 5);
                writer.AddResource(name, value);
                writer.Generate();
                return stream.ToArray();
            }
        }

        [Fact]
        public void PWDataReader_ResxFallback_ReadsValuesAndIcons_RefusesOtherStoredTypes()
        {
            // The stream holds resx XML rather than a binary resources file, so the reader must
            // read it as resx.
            using (var reader = new IxmeLix5.Resources.PWDataReader(new MemoryStream(Resx("icon", System.Drawing.SystemIcons.Information)), true))
            {
                // GetValue returns true when the key is found and passes out the typed value; the
                // last argument is the default.
                Assert.True(reader.GetValue("s", out string text, null));
                Assert.True(reader.GetValue("i", out int number, 0));
                Assert.True(reader.GetValue("icon", out System.Drawing.Icon icon, null));
                // All three reads are checked in one assertion: "text 5 32", where 32 is the width
                // of the stored information icon.
                Assert.Equal("text 5 32", text + " " + number + " " + icon.Width);
            }

            using (var reader = new IxmeLix5.Resources.PWDataReader(new MemoryStream(Resx("setting", new StoredSetting())), true))
            {
                // When the stream holds a serialized StoredSetting, validation throws a
                // SerializationException or a subclass, so the entry is refused instead of being
                // turned back into an object.
                Assert.ThrowsAny<System.Runtime.Serialization.SerializationException>(() => reader.IsValid());
            }
        }

        [Fact]
        public void clsStringUtil_NextString_SplitsOffParts()
        {
            // Worked example: splitting at "|" gives "####ERRORMESSAGE####", then "{ID}", then
            // "x".
            string s = "####ERRORMESSAGE####|{ID}|x";
            // The two-argument form returns the text before the first separator and leaves the
            // remainder, without the separator, in s.
            Assert.Equal("####ERRORMESSAGE####", clsStringUtil.NextString(ref s, "|"));
            Assert.Equal("{ID}|x", s);
            string part = null;
            // The ref form writes each piece into part and returns true while one was taken: first
            // "{ID}", then "x", which leaves s empty; on an empty s it returns false.
            Assert.True(clsStringUtil.NextString(ref s, "|", ref part));
            Assert.True(clsStringUtil.NextString(ref s, "|", ref part));
            Assert.Equal("x", part);
            Assert.Equal("", s);
            Assert.False(clsStringUtil.NextString(ref s, "|", ref part));
        }
    }
}
