// Stand-in for Unity's UnityWebRequest (not Unity's code): a plain HTTP GET with System.Net.Http,
// done when SendWebRequest returns.
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest
    {
        static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = System.TimeSpan.FromSeconds(3) };
        string url;
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    isHttpError = (int)response.StatusCode >= 400;
                    if (isHttpError) error = "HTTP/1.1 " + (int)response.StatusCode;
                }
            }
            catch (System.Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1 };
        }
    }
}
