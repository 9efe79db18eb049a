/*
 * Restaurant and branch settings sent to the public ordering site. They cover identity and slugs,
 * branding, address and contact details, which order types are accepted, default delivery terms,
 * open state with operating hours, and web-ordering config. CurrencyCode falls back to USD when
 * unset.
 */
namespace WelbeRa.Shared.Models.POS.PublicOrdering;

using WelbeRa.Shared.Models.Tenants;

public class PublicRestaurantContextDto
{
    public string TenantId { get; set; } = null!;
    public Guid BranchId { get; set; }
    public string? RestaurantName { get; set; }
    public string? Slug { get; set; }
    public string? BranchSlug { get; set; }
    public string? CustomDomain { get; set; }
    public string? LogoUrl { get; set; }
    public string? BannerUrl { get; set; }
    public string? PrimaryColor { get; set; }
    public bool DarkMode { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? ContactPhone { get; set; }
    public bool AcceptsTakeOut { get; set; }
    public bool AcceptsDelivery { get; set; }
    public PublicDeliveryTermsDto? DefaultDeliveryTerms { get; set; }
    public bool IsOpen { get; set; }
    public PublicOperatingHoursDto? OperatingHours { get; set; }
    public OrderingWebConfigDto? OrderingWebConfig { get; set; }
    public string CurrencyCode { get; set; } = "USD";
}

public class PublicDeliveryTermsDto
{
    public decimal DeliveryFee { get; set; }
    public decimal MinimumOrderAmount { get; set; }
    public int EstimatedDeliveryMinutes { get; set; }
    /// <summary>
    /// Nullable, unlike the other delivery terms, so a branch may carry no free-delivery threshold.
    /// </summary>
    public decimal? FreeDeliveryThreshold { get; set; }
}

public class PublicOperatingHoursDto
{
    /// <summary>
    /// Open and close times and the timezone travel as plain strings, so clients must parse them;
    /// this type fixes no format.
    /// </summary>
    public string OpenTime { get; set; } = null!;
    public string CloseTime { get; set; } = null!;
    public string Timezone { get; set; } = null!;
}
