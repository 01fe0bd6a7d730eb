/*
 * Send is a coroutine: it issues the call through VkApi and yields every frame until OnAnswer
 * clears IsLoading. After that, Error holds the failure text or Read has stored the result.
 */
using System.Collections;
using System.Text.Json;
using com.playGenesis.VkUnityPlugin;

/// <summary>
/// Base of the VK loaders: sends one API call, waits for the answer and reads its "response".
/// </summary>
public abstract class VkLoader
{
    /// <summary>
    /// IncludeFields lets the deserializer fill public fields as well as properties.
    /// </summary>
    protected static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };

    public bool IsLoading { get; private set; }
    public string Error { get; private set; }

    protected IEnumerator Send(string url)
    {
        IsLoading = true;
        Error = null;
        VkApi.VkApiInstance.Call(new VKRequest { url = url, CallBackFunction = OnAnswer });

        while (IsLoading)
        {
            yield return null;
        }
    }

    private void OnAnswer(VKRequest request)
    {
        if (string.IsNullOrEmpty(request.error))
        {
            // The document is disposed after Read, so Read must copy what it keeps rather than
            // hold on to JsonElements.
            using (JsonDocument json = JsonDocument.Parse(request.response))
            {
                Read(json.RootElement.GetProperty("response"));
            }
        }
        else
        {
            Error = request.error;
        }
        IsLoading = false;
    }

    protected virtual void Read(JsonElement response)
    {
    }
}
