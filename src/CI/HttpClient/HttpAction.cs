/*
 * Names the HTTP methods the client can issue, one member per verb.
 */
namespace CI.HttpClient
{
	public enum HttpAction
	{
		Delete,
		Get,
		Patch,
		Post,
		Put
	}
}
