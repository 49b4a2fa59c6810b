using System.Threading;

/// <summary>
/// Background worker. The procedure runs once on its own thread and loops on WaitForExit, which
/// waits up to the given time and returns true once Stop has been asked.
/// </summary>
public class msThread
{
    public delegate void PrtProcedure(msThread thread);

    private readonly PrtProcedure _procedure;
    private readonly ManualResetEvent _exit = new ManualResetEvent(false);
    private Thread _thread;

    public msThread(PrtProcedure procedure)
    {
        _procedure = procedure;
    }

    public void Start()
    {
        _exit.Reset();
        _thread = new Thread(() => _procedure(this));
        _thread.IsBackground = true;
        _thread.Start();
    }

    /// <summary>
    /// Asks the procedure to end and waits for it, unless called from the worker itself.
    /// </summary>
    public void Stop()
    {
        _exit.Set();
        if (_thread != null && _thread != Thread.CurrentThread)
        {
            _thread.Join();
        }
        _thread = null;
    }

    public bool WaitForExit(int milliseconds)
    {
        return _exit.WaitOne(milliseconds);
    }
}
