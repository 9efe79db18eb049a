/*
 * Declares the SDK calls for point-of-sale devices: registering one, sending a heartbeat, and
 * listing the devices of a branch. Each call returns a Result and can be cancelled.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Devices;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IPosDeviceClient
{
    Task<Result<PosDeviceDto>> RegisterAsync(RegisterPosDeviceRequest request, CancellationToken cancellationToken = default);
    Task<Result<PosDeviceDto>> HeartbeatAsync(PosDeviceHeartbeatRequest request, CancellationToken cancellationToken = default);
    Task<Result<List<PosDeviceDto>>> GetForBranchAsync(Guid branchId, CancellationToken cancellationToken = default);
}
