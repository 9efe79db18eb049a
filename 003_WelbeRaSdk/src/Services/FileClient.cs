/*
 * Wraps the file endpoints of the Web API behind IApiClient and turns each call into a Result.
 * Callers either post a request to get an upload URL or delete a stored file by its URL. API
 * exceptions caught here come back as failures carrying the exception message, while any other
 * exception still reaches the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Sdk.Exceptions;
using WelbeRa.Sdk.Interfaces;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Files;

namespace WelbeRa.Sdk.Services;

/// <summary>
/// Client for file operations via the Web API.
/// </summary>
public class FileClient : IFileClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/files";

    public FileClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <inheritdoc />
    public async Task<Result<FileUploadUrlResponse>> GenerateUploadUrlAsync(
        FileUploadUrlRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var result = await _apiClient.PostAsync<FileUploadUrlRequest, FileUploadUrlResponse>(
                "api/files/upload-url",
                request,
                cancellationToken);

            return Result<FileUploadUrlResponse>.Success(result);
        }
        catch (ApiValidationException ex)
        {
            return Result<FileUploadUrlResponse>.Failure(ex.Message);
        }
        catch (ApiException ex)
        {
            return Result<FileUploadUrlResponse>.Failure(ex.Message);
        }
    }

    /// <inheritdoc />
    public async Task<Result<bool>> DeleteFileAsync(
        string fileUrl,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The file URL travels as a single query value, so it is escaped first: "a b&c.png"
            // becomes "a%20b%26c.png", which keeps its space and ampersand from splitting the
            // query.
            await _apiClient.DeleteAsync<object>(
                $"api/files?fileUrl={Uri.EscapeDataString(fileUrl)}",
                cancellationToken);

            return Result<bool>.Success(true);
        }
        catch (ApiNotFoundException)
        {
            return Result<bool>.Success(true);
        }
        catch (ApiException ex)
        {
            return Result<bool>.Failure(ex.Message);
        }
    }
}
