namespace CI.HttpClient
{
	/// <summary>
	/// Tells whether a response waits for the whole body or returns after the headers.
	/// </summary>
	public enum HttpCompletionOption
	{
		// Response contains all content
		AllResponseContent,

		// Response contains headers but no content ie. it is a streaming response
		StreamResponseContent
	}
}
