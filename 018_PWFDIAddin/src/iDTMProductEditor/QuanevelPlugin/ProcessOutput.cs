/*
 * Result of one tool run, filled in by StartProcessAndWaitForExit.
 */
namespace iDTMProductEditor.QuanevelPlugin
{
    public class ProcessOutput
    {
        public string Arguments;
        public string Output;
        public string Error;
        public bool IsStartSucceeded;
        public object Json;
    }
}
