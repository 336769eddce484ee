/*
 * Runs the external tool as a hidden process and collects its standard output and error text.
 * PrepareProcess must come right before StartProcessAndWaitForExit, because it resets the static
 * buffers and the exit event that the start call reads. This shared static state means the class
 * handles one tool run at a time. The start call waits until the process exits, then returns
 * Output and Error, plus parsed JSON when a type is given and the output is not empty.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace iDTMProductEditor.QuanevelPlugin
{
    public static class ProcessHelper
    {
        static StringBuilder StandardOutputBuilder;
        static StringBuilder StandardErrorBuilder;
        private static AutoResetEvent processExited;

        public static ProcessOutput ProcessOutput;

        public static string DtmDataPathInQuotas;

        public static Process PrepareProcess(string toolLocation, string arguments)
        {
            StandardOutputBuilder = new StringBuilder();
            StandardErrorBuilder = new StringBuilder();

            ProcessOutput = null;

            ProcessStartInfo fddmlToolStartInfo = new ProcessStartInfo
            {
                FileName = toolLocation,
                Arguments = arguments,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };

            Process fddmlToolProcess = new Process
            {
                StartInfo = fddmlToolStartInfo,
                EnableRaisingEvents = true
            };

            // A new event per run; it is kept set if Exited fires before WaitOne is reached.
            processExited = new AutoResetEvent(false);

            fddmlToolProcess.Exited += (sender, args) =>
            {
                processExited.Set();
            };

            fddmlToolProcess.OutputDataReceived += (sender, args) =>
            {
                string message = args.Data;

                // A null line marks the end of the stream and is skipped, so no extra blank line
                // is added.
                if (message == null)
                {
                    return;
                }

                StandardOutputBuilder.AppendLine(message);
            };

            fddmlToolProcess.ErrorDataReceived += (sender, args) =>
            {
                string message = args.Data;

                if (message == null)
                {
                    return;
                }

                StandardErrorBuilder.AppendLine(message);
            };

            return fddmlToolProcess;
        }

        public static ProcessOutput StartProcessAndWaitForExit(Process process, Type jsonType = null)
        {
            ProcessOutput output = new ProcessOutput() { Arguments = process.StartInfo.Arguments, Error = null, Output = null, IsStartSucceeded = false };

            // If Start fails, the result keeps IsStartSucceeded false and Output null.
            if (!process.Start())
            {
                return output;
            }

            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // The overload with no timeout also waits for the asynchronous output handlers to
            // finish, so the buffers are complete afterwards.
            process.WaitForExit();

            // Also waits for the Exited handler, which fires only because EnableRaisingEvents was
            // set in PrepareProcess.
            processExited.WaitOne();

            output.Output = StandardOutputBuilder.ToString();
            output.Error = StandardErrorBuilder.ToString();

            // A run that started but printed nothing on standard output counts as not succeeded.
            if (jsonType != null && output.Output != String.Empty)
            {
                output.IsStartSucceeded = true;
                // Usage text is returned unparsed, with Json left null.
                if (output.Output.StartsWith("Usage"))
                    return output;
                output.Json = JsonConvert.DeserializeObject(output.Output, jsonType);
            }

            return output;
        }
    }
}
