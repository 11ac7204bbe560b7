using System;
using System.Net.Http;
using UnityEngine;

public class HttpScript : MonoBehaviour
{
    public static HttpScript Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A blocking HTTP GET: returns the body, or "" when the address is not an http(s) URL, the
    /// request fails or the status is not a success.
    /// </summary>
    public string Get(string url)
    {
        Uri uri;
        if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
        {
            return string.Empty;
        }
        try
        {
            using (HttpClient client = new HttpClient())
            using (HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult())
            {
                if (!response.IsSuccessStatusCode)
                {
                    return string.Empty;
                }
                return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
