namespace WelbeRa.Shared.Models.Files;

/// <summary>
/// Asks for a URL to upload a file to.
/// </summary>
public class FileUploadUrlRequest
{
}
