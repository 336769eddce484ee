using System;

/// <summary>
/// Async result implementation.
/// </summary>
internal sealed class DeferredAsyncResult : IAsyncResult
{
    private object _asyncState;
    private System.Threading.WaitHandle _asyncWaitHandle;
    private bool _completedSynchronously = false;
    private bool _isCompleted = false;
    private bool _isCancelled;
    private System.AsyncCallback _callback;
    private Fdt.ProgressCallback _progressCallback;
    private bool _isFinalized;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="asyncState"></param>
    /// <param name="progressCallback"></param>
    /// <param name="callback"></param>
    public DeferredAsyncResult(object asyncState, Fdt.ProgressCallback progressCallback, System.AsyncCallback callback)
    {
        this.AsyncState = asyncState;
        // The wait handle starts unsignaled and is created once per instance; nothing here
        // signals, resets or disposes it.
        this.AsyncWaitHandle = new System.Threading.ManualResetEvent(false);
        SetProgressCallback(progressCallback);
        SetCallback(callback);
    }

    /// <summary>
    /// <see cref="IAsyncResult.AsyncState"/>
    /// </summary>
    public object AsyncState
    {
        get { return _asyncState; }
        private set { _asyncState = value; }
    }

    /// <summary>
    /// <see cref="IAsyncResult.AsyncWaitHandle"/>
    /// </summary>
    public System.Threading.WaitHandle AsyncWaitHandle
    {
        get { return _asyncWaitHandle; }
        private set { _asyncWaitHandle = value; }
    }

    /// <summary>
    /// Indicates completeion of operation.
    /// </summary>
	public bool CompletedSynchronously
	{
		get 
		{
			return _completedSynchronously;
		}
	}

    /// <summary>
    /// Sets completion state of async execution. - For internal use only.
    /// </summary>
    /// <param name="completedSynchronously"></param>
    public void SetCompletedSynchronously(bool completedSynchronously)
    {
        _completedSynchronously = completedSynchronously;
    }

    /// <summary>
    /// Operation is completed.
    /// </summary>
	public bool IsCompleted
	{
		get { return _isCompleted; }
	}

    /// <summary>
    /// Sets completion state of async execution. - For internal use only.
    /// </summary>
    /// <param name="isCompleted"></param>
    public void SetCompleted(bool isCompleted)
    {
        _isCompleted = isCompleted;
    }

    /// <summary>
    /// Get the last value of the Cancelled property.
    /// </summary>
    public bool IsCanceled()
    {
        return _isCancelled;
    }

    /// <summary>
    /// Sets cancellation state of async execution. - For internal use only.
    /// </summary>
    /// <param name="isCancelled"></param>
    public void SetCanceled(bool isCancelled)
    {
        _isCancelled = isCancelled;
    }

    /// <summary>
    /// Callback for async completion.
    /// </summary>
    public System.AsyncCallback GetCallback()
    {
        return _callback;
    }

    private void SetCallback(System.AsyncCallback callback)
    {
        _callback = callback;
    }

    /// <summary>
    /// Callback for progress (Fdt 1.2)
    /// </summary>
    public Fdt.ProgressCallback GetProgressCallback()
    {
        return _progressCallback;
    }

    private void SetProgressCallback(Fdt.ProgressCallback progressCallback)
    {
        _progressCallback = progressCallback;
    }

    /// <summary>
    /// Indicates that the operation has been finalized.
    /// </summary>
    public bool IsFinalized()
    {
        return _isFinalized;
    }

    /// <summary>
    /// Sets the finalized flag.
    /// </summary>
    public void SetFinalized(bool isFinalized)
    {
        _isFinalized = isFinalized;
    }
}
