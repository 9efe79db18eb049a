using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Common.Branches;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// The branch calls BranchManagement makes, on top of the branch API client. The page keys
/// branches by code, so updates and deletes look the branch up by code first. A refused call
/// throws, which the page reports from its catch blocks.
/// </summary>
public static class BranchClientExtensions
{
    public static async Task<List<Branch>> GetBranchesAsync(this IBranchClient client)
    {
        var page = Ensure(await client.GetAllAsync(pageSize: 1000));
        return page.Items.Select(b => new Branch
        {
            Code = b.Code,
            Name = b.Name,
            Address = b.Address,
            ManagerName = b.ContactPerson,
            IsDeliverySupported = b.IsDeliverySupported,
            IsPickupSupported = b.IsPickupSupported,
            IsActive = b.IsActive
        }).ToList();
    }

    public static async Task AddBranchAsync(this IBranchClient client, Branch branch)
    {
        Ensure(await client.CreateAsync(new CreateBranchRequest
        {
            Code = branch.Code ?? string.Empty,
            Name = branch.Name,
            Address = branch.Address,
            ContactPerson = branch.ManagerName,
            IsDeliverySupported = branch.IsDeliverySupported,
            IsPickupSupported = branch.IsPickupSupported,
            IsActive = branch.IsActive
        }));
    }

    /// <summary>
    /// Fields the page does not edit are sent back as the server holds them.
    /// </summary>
    public static async Task UpdateBranchAsync(this IBranchClient client, Branch branch)
    {
        var current = Ensure(await client.GetByCodeAsync(branch.Code!));
        Ensure(await client.UpdateAsync(current.Id, new UpdateBranchRequest
        {
            Id = current.Id,
            Name = branch.Name,
            Code = current.Code,
            BranchType = current.BranchType,
            Description = current.Description,
            Address = branch.Address,
            City = current.City,
            State = current.State,
            Country = current.Country,
            PostalCode = current.PostalCode,
            ContactPerson = branch.ManagerName,
            ContactPhone = current.ContactPhone,
            ContactEmail = current.ContactEmail,
            IsActive = branch.IsActive,
            TracksInventory = current.TracksInventory,
            IsDeliverySupported = branch.IsDeliverySupported,
            IsPickupSupported = branch.IsPickupSupported
        }));
    }

    public static async Task DeleteBranchAsync(this IBranchClient client, string code)
    {
        var current = Ensure(await client.GetByCodeAsync(code));
        Ensure(await client.DeleteAsync(current.Id));
    }

    private static T Ensure<T>(Result<T> result) =>
        result.IsSuccess && result.Data is not null
            ? result.Data
            : throw new InvalidOperationException(result.Errors?.FirstOrDefault() ?? "The branch request failed.");
}
