/*
 * Repeatedly downloads the resource at URL on a background msThread and queues each response body
 * as a byte array for callers to take with DequeueFrame. Start replaces any running worker and
 * Stop ends it. The worker loop fetches, waits 250 ms and repeats until the thread reports exit.
 * The queue is a ConcurrentQueue because the worker fills it while another thread drains it.
 */
using syvelin;
using System;
using System.Net;
using System.IO;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

public class msJPEG
{
	private msThread th_getThread;

	public String URL {
		get;
		set;
	}
	public void Start ()
	{
		Stop ();
		th_getThread = new msThread(th_getData);
		th_getThread.Start ();
	}
	public void Stop ()
	{
		if (th_getThread != null) {
			th_getThread.Stop ();
			th_getThread = null;
		}
	}

	private void th_getData (msThread th)
	{
		try {
			do {
				try {
					// An empty URL skips the fetch. In a do-while, continue jumps to the loop
					// condition, so the worker still waits 250 ms before trying again.
					if (string.IsNullOrEmpty (URL)) {
							continue;
						}
					Uri uri = new Uri (URL);
					if (uri == null) {
							continue;
						}

					var usernamePassword = uri.UserInfo.Split (new char[]{ ':' });
					var username = "";
					var password = "";
					if (usernamePassword != null && usernamePassword.Length > 1) {
							username = usernamePassword [0];
							password = usernamePassword [1];
						}
					var task = getData (uri.OriginalString, username, password);

					// Polls the download in 250 ms slices, so a stop request is noticed while a
					// slow request is still pending.
					while (!task.IsCompleted) {
						if (th.WaitForExit (1)) {
							task.Dispose ();
							task = null;
							return;
						}
						task.Wait (250);
					}

					var data = task.Result;

					if (data != null) {
							this.data.Enqueue (data);
						}

					task.Dispose ();
					task = null;
				} catch (Exception ex) {
					syvelin.Console.WriteLine (ex.Message);
				}
			} while (th.WaitForExit (250) == false);
		} catch (Exception ex) {
			syvelin.Console.WriteLine (ex.Message);
            if (ex.InnerException != null)
                syvelin.Console.WriteLine(ex.InnerException.Message); 
		}
	}

	

	private async Task<byte[]> getData(string address, string username, string password)
    {
        try
        {
            byte[] data = new byte[0];
            Uri uri = new Uri(address);

            var request = new DigestHttpWebRequest(username, password);
            using (HttpWebResponse webResponse = await request.GetResponse(uri))
            {                
                using (Stream responseStream = webResponse.GetResponseStream())
                {
                    // Reads the body in 1024-byte chunks and grows the array each time. A
                    // 2500-byte body reads 1024, 1024, 452, then 0, which ends the loop.
                    byte[] buffer = new byte[1024];
                    using (Stream input = webResponse.GetResponseStream())
                    {
						int totalSize = 0;
                        int len = 0;
                        do
						{
                            len = await input.ReadAsync(buffer, 0, buffer.Length);
							Array.Resize<byte>(ref data, data.Length + len);
							Array.Copy(buffer, 0, data, totalSize, len);
							totalSize += len;
						}
                        while (len > 0);
                        input.Close();
                    }
                    responseStream.Close();
                }
            }
			
            return data.ToArray();

        }
        catch (WebException webex)
        {
            // Failures are rethrown with a prefixed message. th_getData's catch logs them and
            // keeps looping.
            throw new WebException(string.Format("Exception in WebServiceCall: {0}", webex.Message));
        }
        catch (Exception ex)
        {
            throw new Exception(string.Format("Exception in WebServiceCall: {0}", ex.Message));
        }
    }

	ConcurrentQueue<byte[]> data = new ConcurrentQueue<byte[]>();

	/// <summary>
	/// Returns the oldest queued body, or null when the queue is empty.
	/// </summary>
	public byte[] DequeueFrame ()
	{
		byte[] ret = null;

		if (data != null)
			data.TryDequeue (out ret);

		return ret;
	}



}              
