using Newtonsoft.Json;

namespace RoyalPasswords.BrowserExtensions
{
    /// <summary>
    /// The login information of a BrowserPluginCredential as it goes to JSON. No member of it is
    /// read here; it is sent as an empty object when set.
    /// </summary>
    [JsonObject]
    public class BrowserPluginLoginInformation
    {
    }
}
