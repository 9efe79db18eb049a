/*
 * Holds customer request and result shapes: an update request that adds an Id to the create
 * fields, a search result with computed name strings, and a request carrying a loyalty points
 * amount.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Customers;

/// <summary>
/// Request to update an existing customer
/// </summary>
public class UpdateCustomerRequest : CreateCustomerRequest
{
    public Guid Id { get; set; }
}

/// <summary>
/// Customer search result DTO
/// </summary>
public class CustomerSearchResultDto
{
    public Guid Id { get; set; }
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }
    public bool IsBusinessCustomer { get; set; }
    public string? CompanyName { get; set; }
    public string? LoyaltyNumber { get; set; }

    /// <summary>
    /// Always joins with one space, so an empty FirstName gives a leading space.
    /// </summary>
    public string FullName => $"{FirstName} {LastName}";
    /// <summary>
    /// The company form is used only for a business customer with a non-empty CompanyName: names F
    /// and L with company C give "C (L, F)", otherwise "L, F".
    /// </summary>
    public string DisplayName => IsBusinessCustomer && !string.IsNullOrEmpty(CompanyName)
        ? $"{CompanyName} ({LastName}, {FirstName})"
        : $"{LastName}, {FirstName}";
}

/// <summary>
/// Request to update loyalty points
/// </summary>
public class UpdateLoyaltyPointsRequest
{
    public Guid CustomerId { get; set; }
    public int PointsToAdd { get; set; }
}
