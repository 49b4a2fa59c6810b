/*
 * Polls a list of URLs from an msThread. Each cycle sends a HEAD request to each URL in order
 * until one answers 200 OK, then passes that URL's index, or -1 if none answers, to the
 * OnReloadCurrentPage callback. The callback fires only when the index differs from the last one
 * reported or forceReload is set. Start replaces any running thread and needs a non-empty list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

// NOT SHIPPING

//read and reload web pages all the time
class msWebLoader
{
    #region LifeCycle
    /// <summary>
    /// Intervals under 1000 ms are raised to 1000, so 500 becomes 1000.
    /// </summary>
    public msWebLoader(List<string> urls, bool forceReload = false, int reloadTimeMilliseconds = 5000)
    {
        _urls = urls;
        _forceReload = forceReload;
        _reloadTimeMilliseconds = reloadTimeMilliseconds;
        if (_reloadTimeMilliseconds < 1000)
            _reloadTimeMilliseconds = 1000;
    }
    #endregion

    #region Property
    // The property identifies the event handler.
    public msWebLoaderEvent OnReloadCurrentPage
    {
        get { return _onReloadCurrentPage; }
        set { _onReloadCurrentPage = value; }
    }

    public int reloadTimeMilliseconds
    {
        get { return _reloadTimeMilliseconds; }
    }

    public int lastActiveIndex
    {
        get { return _lastActiveIndex; }
    }

    public bool forceReload
    {
        get { return _forceReload; }
    }
    #endregion

    #region Public
    public void Start()
    {
        Stop();

        if (_thread == null && _urls != null && _urls.Count > 0)
        {
            _thread = new msThread(new msThread.PrtProcedure(onRefresh));
            _thread.Start();
        }
    }

    public void Stop()
    {
        if (_thread != null)
        {
            _thread.Stop();
            _thread = null;
        }
    }
    #endregion

    #region Privates
    private msThread _thread;
    private int _reloadTimeMilliseconds = 5000;
    private msWebLoaderEvent _onReloadCurrentPage;

    /// <summary>
    /// Because this starts at -1, a first cycle that finds no page does not fire the callback
    /// unless forceReload is set.
    /// </summary>
    private int _lastActiveIndex = -1;
    private List<string> _urls;

    private bool _forceReload;

    private void onRefresh(msThread thread)
    {
        // The check runs once immediately, then again each time WaitForExit returns false after
        // the interval.
        do
        {
            int firstIndex = FirstPageAvailable();

            if (_onReloadCurrentPage != null)
            {
                if (_lastActiveIndex != firstIndex || forceReload)
                {
                    syvelin.Console.WriteLine("Re/Load Page " + firstIndex);

                    _lastActiveIndex = firstIndex;
                    _onReloadCurrentPage(_lastActiveIndex);
                }
            }
        }
        while (!thread.WaitForExit(_reloadTimeMilliseconds));
    }

    /// <summary>
    /// Any failure yields false, including timeouts and the WebException that GetResponse raises
    /// for error statuses. Only exactly 200 counts, so other 2xx codes also return false. With a
    /// 5000 ms timeout per URL, a cycle over n unreachable URLs can take about n × 5 s before the
    /// wait.
    /// </summary>
    private bool RemoteFileExists(string url)
    {
        HttpWebRequest request = null;
        HttpWebResponse response = null;
        try
        {
            request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "HEAD";
            request.Timeout = 5000; // miliseconds
            response = request.GetResponse() as HttpWebResponse;

            return response.StatusCode == HttpStatusCode.OK;
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {// Don't forget to close your response.
            if (response != null)
            {
                response.Close();
                response = null;
            }
            if (request != null)
            {
                request = null;
            }
        }
    }

    private int FirstPageAvailable()
    {
        int result = -1;

        // Example: for urls [a, b, c], with a failing and b answering 200, the result is 1 and c
        // is never requested.
        for (int cnt = 0; cnt < _urls.Count; cnt++)
        {
            bool resul = RemoteFileExists(_urls[cnt]);
            if (resul == true)
            {
                result = cnt;
                break;
            }
            else if (cnt == _urls.Count - 1 && resul == false)
            {
                result = -1;
            }
        }
        syvelin.Console.WriteLine("FirstPageAvailable " + result);

        return result;
    }
    #endregion
}
