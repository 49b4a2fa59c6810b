using System;
using System.Collections.Generic;
using System.IO;

namespace CI.HttpClient
{
	public enum ContentReadAction
	{
		// Content is an Http multipart response
		Multipart,

		// Content is a single response
		Single
	}

	/// <summary>
	/// Request or response body, exposing its headers, length and type and reading out as a stream.
	/// </summary>
	public interface IHttpContent
	{
		ContentReadAction ContentReadAction { get; }
		IDictionary<string, string> Headers { get; }
		/// <summary>
		/// Length returned as a long, so bodies over 2 GB still fit.
		/// </summary>
		long GetContentLength();
		string GetContentType();
		Stream ReadAsStream();
	}
}
