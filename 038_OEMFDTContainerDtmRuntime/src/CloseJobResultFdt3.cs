/*
 * Carries the outcome that IDtmUiContainerFdt3.EndCloseRequest returns, as four plain read-write
 * properties with no checks of their own.
 */
using Fdt.Dtm.Functions;

namespace OEMFDTContainer.DtmRuntime
{
  public class CloseJobResultFdt3
  {
    private CloseJobResultFdt3.CloseResult result;
    private FunctionResult functionResult;
    private string info;
    private bool closeHost;

    public CloseJobResultFdt3.CloseResult Result
    {
      get => this.result;
      set => this.result = value;
    }

    public FunctionResult FunctionResult
    {
      get => this.functionResult;
      set => this.functionResult = value;
    }

    public string Info
    {
      get => this.info;
      set => this.info = value;
    }

    public bool CloseHost
    {
      get => this.closeHost;
      set => this.closeHost = value;
    }

    /// <summary>
    /// Undefined is the first member, value 0, so a new instance reports Undefined until Result is
    /// set.
    /// </summary>
    public enum CloseResult
    {
      Undefined,
      Closed,
      CanceledByUi,
      UiHasThrownUnexpectedException,
    }
  }
}
