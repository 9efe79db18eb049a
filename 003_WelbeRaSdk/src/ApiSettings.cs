namespace WelbeRa.Sdk;

/// <summary>
/// Settings bound from the "ApiSettings" configuration section; AddWelbeRaSdk requires BaseUrl.
/// </summary>
public class ApiSettings
{
    /// <summary>
    /// Address of the backend API that the relative endpoints are resolved against.
    /// </summary>
    public string BaseUrl { get; set; } = string.Empty;

    /// <summary>
    /// Timeout for a whole request; 30 seconds when the section does not set it.
    /// </summary>
    public TimeSpan DefaultTimeout { get; set; } = TimeSpan.FromSeconds(30);
}
