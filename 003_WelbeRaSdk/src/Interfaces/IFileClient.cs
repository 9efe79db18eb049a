/*
 * File calls that ask the server for an upload URL and delete a stored file identified by its URL.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Files;

namespace WelbeRa.Sdk.Interfaces;

public interface IFileClient
{
    public Task<Result<FileUploadUrlResponse>> GenerateUploadUrlAsync(FileUploadUrlRequest request, CancellationToken cancellationToken = default);

    public Task<Result<bool>> DeleteFileAsync(string fileUrl, CancellationToken cancellationToken = default);

}
