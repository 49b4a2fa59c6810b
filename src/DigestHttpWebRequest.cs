using System;
using System.Net;
using System.Threading.Tasks;

/// <summary>
/// GET with HTTP digest authentication: the credentials are offered for the Digest scheme, so the
/// request answers the server's 401 challenge and is sent again with the digest response.
/// </summary>
public class DigestHttpWebRequest
{
    private readonly string _user;
    private readonly string _password;

    public DigestHttpWebRequest(string user, string password)
    {
        _user = user;
        _password = password;
    }

    public async Task<HttpWebResponse> GetResponse(Uri uri)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
        if (!string.IsNullOrEmpty(_user))
        {
            CredentialCache credentials = new CredentialCache();
            credentials.Add(new Uri(uri.GetLeftPart(UriPartial.Authority)), "Digest", new NetworkCredential(_user, _password));
            request.Credentials = credentials;
        }
        return (HttpWebResponse)await request.GetResponseAsync();
    }
}
