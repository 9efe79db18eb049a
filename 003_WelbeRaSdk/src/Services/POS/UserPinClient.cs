/*
 * Client for staff PIN and clock-in login endpoints under api/pos/user-pins. It does not derive
 * from BaseSdkClient or use ExecuteApiCall. List and status reads wrap the deserialized value in
 * Result.Success themselves. Verify, set, unlock, activate and deactivate calls deserialize a
 * Result straight from the response body, and the my-pin set, change and reset calls return a
 * plain bool. Nothing here catches exceptions, so any exception thrown by IApiClient reaches the
 * caller instead of becoming a failure Result.
 */
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.UserPin;

namespace WelbeRa.Sdk.Services.POS;

public class UserPinClient : IUserPinClient
{
    private readonly IApiClient _apiClient;

    public UserPinClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public async Task<Result<List<UserPinDto>>> GetPinsAsync(CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.GetAsync<List<UserPinDto>>(
            $"api/pos/user-pins", null, cancellationToken);

        // Wrap in Result - if we get here, the call succeeded
        return Result<List<UserPinDto>>.Success(result);
    }

    public async Task<Result<bool>> SetPinAsync(SetUserPinRequest request, CancellationToken cancellationToken = default)
    {
        // The response body is deserialized as a Result<bool>, so a failure reported by the server
        // is returned unchanged rather than wrapped again.
        return await _apiClient.PostAsync<SetUserPinRequest, Result<bool>>(
            $"api/pos/user-pins", request, cancellationToken);
    }

    public async Task<Result<List<ClockInStaffDto>>> GetClockInStaffAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.GetAsync<List<ClockInStaffDto>>(
            $"api/pos/user-pins/clock-in-staff", new { branchId }, cancellationToken);
        return Result<List<ClockInStaffDto>>.Success(result);
    }

    public async Task<Result<List<BranchManagerDto>>> GetBranchManagersAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        var result = await _apiClient.GetAsync<List<BranchManagerDto>>(
            $"api/pos/user-pins/managers", new { branchId }, cancellationToken);
        return Result<List<BranchManagerDto>>.Success(result);
    }

    public async Task<Result<ValidateUserPinResponse>> VerifyPinAsync(VerifyUserPinRequest request, CancellationToken cancellationToken = default)
    {
        // Verification responses carry a ValidateUserPinResponse inside a Result read from the
        // body. The three login variants below differ only in request type and route.
        return await _apiClient.PostAsync<VerifyUserPinRequest, Result<ValidateUserPinResponse>>(
            "api/pos/user-pins/verify", request, cancellationToken);
    }

    public async Task<Result<ValidateUserPinResponse>> VerifyPasswordForClockInAsync(VerifyPasswordForClockInRequest request, CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<VerifyPasswordForClockInRequest, Result<ValidateUserPinResponse>>(
            "api/pos/user-pins/verify-password", request, cancellationToken);
    }

    public async Task<Result<ValidateUserPinResponse>> ClockInWithCredentialsAsync(
        ClockInWithCredentialsRequest request, CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<ClockInWithCredentialsRequest, Result<ValidateUserPinResponse>>(
            "api/pos/user-pins/clock-in-login", request, cancellationToken);
    }

    public async Task<Result<ValidateUserPinResponse>> VerifyManagerPinAsync(VerifyManagerPinRequest request, CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<VerifyManagerPinRequest, Result<ValidateUserPinResponse>>(
            "api/pos/user-pins/verify-manager", request, cancellationToken);
    }

    public async Task<Result<bool>> UnlockPinAsync(Guid userId, CancellationToken cancellationToken = default)
    {
        // Unlock and activate post an empty object body, and the user is named only by the id in
        // the path.
        return await _apiClient.PostAsync<object, Result<bool>>(
            $"api/pos/user-pins/{userId}/unlock", new { }, cancellationToken);
    }

    public async Task<Result<bool>> DeactivatePinAsync(Guid userId, CancellationToken cancellationToken = default)
    {
        // Deactivation sends an HTTP DELETE to the user's PIN route and reads a Result<bool> from
        // the response.
        return await _apiClient.DeleteAsync<Result<bool>>(
            $"api/pos/user-pins/{userId}", cancellationToken);
    }

    public async Task<Result<bool>> ActivatePinAsync(Guid userId, CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<object, Result<bool>>(
            $"api/pos/user-pins/{userId}/activate", new { }, cancellationToken);
    }

    public async Task<Result<UserPinStatusDto>> GetMyPinStatusAsync(CancellationToken cancellationToken = default)
    {
        // No user id is sent with this request, unlike the per-user routes above that put the id
        // in the path.
        var result = await _apiClient.GetAsync<UserPinStatusDto>("api/pos/user-pins/my-pin", null, cancellationToken);
        return Result<UserPinStatusDto>.Success(result);
    }

    public async Task<bool> SetMyPinAsync(SetMyUserPinRequest request, CancellationToken cancellationToken = default)
    {
        // These self-service calls return a bare bool instead of a Result. Callers see only the
        // deserialized bool, or an exception from IApiClient, and get no error message.
        return await _apiClient.PostAsync<SetMyUserPinRequest, bool>(
            "api/pos/user-pins/my-pin/set", request, cancellationToken);
    }

    public async Task<bool> ChangeMyPinAsync(ChangeMyUserPinRequest request, CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<ChangeMyUserPinRequest, bool>(
            "api/pos/user-pins/my-pin/change", request, cancellationToken);
    }

    public async Task<bool> ResetMyPinAsync(ResetMyUserPinRequest request, CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<ResetMyUserPinRequest, bool>(
            "api/pos/user-pins/my-pin/reset", request, cancellationToken);
    }
}
