namespace WelbeRa.Shared.Models.Files;

/// <summary>
/// Where to upload a file.
/// </summary>
public class FileUploadUrlResponse
{
}
