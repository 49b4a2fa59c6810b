/*
 * Runs one HTTP exchange over an already prepared HttpWebRequest. The constructor stores the
 * request and dispatcher in fields inherited from HttpBase and applies the method, and then an
 * Execute overload does the work. Neither overload lets an exception out of its steps; each hands
 * it, with the response callback, to RaiseErrorResponse.
 */
using System;
using System.Net;

namespace CI.HttpClient.Core
{
    public class HttpRequest : HttpBase
    {
        public HttpRequest(HttpAction httpAction, HttpWebRequest request, IDispatcher dispatcher)
        {
            _request = request;
            _dispatcher = dispatcher;
            SetMethod(httpAction);
        }

        /// <summary>
        /// Used when there is no body, so there are no content headers and no upload; only the
        /// response is read, with the given block size.
        /// </summary>
        public void Execute(HttpCompletionOption completionOption, Action<HttpResponseMessage> responseCallback, int downloadBlockSize)
        {
            try
            {
                // Get the response
                this.HandleResponseRead(responseCallback, completionOption, downloadBlockSize);
            }
            catch (Exception ex)
            {
                // Raise the exception as an error response
                this.RaiseErrorResponse(responseCallback, ex);
            }
        }

        /// <summary>
        /// The steps run in a fixed order: headers first, then the body write, then the response
        /// read. A failure in any step skips the steps after it.
        /// </summary>
        public void Execute(IHttpContent content, HttpCompletionOption completionOption, Action<HttpResponseMessage> responseCallback, Action<UploadStatusMessage> uploadStatusCallback, int downloadBlockSize, int uploadBlockSize)
        {
            try
            {
                // Set the content headers
                SetContentHeaders(content);

                // Send the request
                this.HandleRequestWrite(content, uploadStatusCallback, uploadBlockSize);

                // Get the response
                this.HandleResponseRead(responseCallback, completionOption, downloadBlockSize);
            }
            catch (Exception ex)
            {
                // Raise the exception as an error response
                this.RaiseErrorResponse(responseCallback, ex);
            }
        }
    }
}
