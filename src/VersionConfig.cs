using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Server address, hot-fix URL and the hot-fix DLL's SHA-256, read once from Resources/Config/VersionConfig.json.
/// </summary>
public class VersionConfig
{
    private static VersionConfig config;

    public string Host { get; set; }
    public int Port { get; set; }
    public string HotFixUrl { get; set; }
    public string HotFixSha256 { get; set; }

    public static VersionConfig Config
    {
        get
        {
            if (config == null)
            {
                config = JsonConvert.DeserializeObject<VersionConfig>(Resources.Load<TextAsset>("Config/VersionConfig").text);
            }
            return config;
        }
    }
}
