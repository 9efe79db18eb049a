/*
 * Declares PIN and clock-in credential calls: listing and setting PINs, listing clock-in staff and
 * branch managers for a branch, verifying a PIN, a password or a manager PIN, and unlocking,
 * activating or deactivating a user's PIN. The verification and credential clock-in calls all
 * return ValidateUserPinResponse.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.UserPin;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IUserPinClient
{
    Task<Result<List<UserPinDto>>> GetPinsAsync(CancellationToken cancellationToken = default);

    Task<Result<bool>> SetPinAsync(SetUserPinRequest request, CancellationToken cancellationToken = default);

    Task<Result<List<ClockInStaffDto>>> GetClockInStaffAsync(Guid branchId, CancellationToken cancellationToken = default);
    Task<Result<List<BranchManagerDto>>> GetBranchManagersAsync(Guid branchId, CancellationToken cancellationToken = default);
    /// <summary>
    /// These four calls share ValidateUserPinResponse as their result and differ only in the
    /// request type they send.
    /// </summary>
    Task<Result<ValidateUserPinResponse>> VerifyPinAsync(VerifyUserPinRequest request, CancellationToken cancellationToken = default);
    Task<Result<ValidateUserPinResponse>> VerifyPasswordForClockInAsync(VerifyPasswordForClockInRequest request, CancellationToken cancellationToken = default);
    Task<Result<ValidateUserPinResponse>> ClockInWithCredentialsAsync(ClockInWithCredentialsRequest request, CancellationToken cancellationToken = default);
    Task<Result<ValidateUserPinResponse>> VerifyManagerPinAsync(VerifyManagerPinRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Unlock, deactivate and activate each act on a user id rather than on a PIN value.
    /// </summary>
    Task<Result<bool>> UnlockPinAsync(Guid userId, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeactivatePinAsync(Guid userId, CancellationToken cancellationToken = default);
    Task<Result<bool>> ActivatePinAsync(Guid userId, CancellationToken cancellationToken = default);

    // Signed-in user PIN management
    Task<Result<UserPinStatusDto>> GetMyPinStatusAsync(CancellationToken cancellationToken = default);
    /// <summary>
    /// Unlike the rest of the interface, these three calls return a bare bool instead of a Result,
    /// so no error detail reaches the caller through the return value.
    /// </summary>
    Task<bool> SetMyPinAsync(SetMyUserPinRequest request, CancellationToken cancellationToken = default);
    Task<bool> ChangeMyPinAsync(ChangeMyUserPinRequest request, CancellationToken cancellationToken = default);
    Task<bool> ResetMyPinAsync(ResetMyUserPinRequest request, CancellationToken cancellationToken = default);
}
