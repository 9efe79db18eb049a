/*
 * Carries the settings of a tenant's online ordering page. These cover hero text and social links,
 * featured menu items, page metadata and an analytics id, which sections appear, and carousel
 * timing.
 */
namespace WelbeRa.Shared.Models.Tenants.Requests;

public class UpdateOrderingWebConfigRequest
{
    public string? HeroTagline { get; set; }
    public string? HeroSubtitle { get; set; }
    public string? WhatsAppNumber { get; set; }
    public string? FacebookUrl { get; set; }
    public string? InstagramUrl { get; set; }
    public string? TikTokUrl { get; set; }
    public string? CustomFooterText { get; set; }

    /// <summary>
    /// Item selections are plain strings rather than Guid lists, so they travel as text and are not
    /// checked here.
    /// </summary>
    public string? HeroItemIds { get; set; }
    public string? HeroBottomItemIds { get; set; }
    public string? PopularItemIds { get; set; }
    public string? FeaturedDealItemId { get; set; }

    public string? MetaTitleTemplate { get; set; }
    public string? MetaDescription { get; set; }
    public string? OgImageUrl { get; set; }
    public string? GoogleAnalyticsId { get; set; }

    /// <summary>
    /// Every Show flag defaults to true, so a request that leaves them out keeps each section on.
    /// </summary>
    public bool ShowHeroSection { get; set; } = true;
    public bool ShowInfoStrip { get; set; } = true;
    public bool ShowPopularItems { get; set; } = true;
    public bool ShowFeaturedDeal { get; set; } = true;
    public bool ShowBrowseMenu { get; set; } = true;
    public bool ShowReviews { get; set; } = true;
    public bool ShowContact { get; set; } = true;

    /// <summary>
    /// Defaults to 4 when not sent.
    /// </summary>
    public int HeroCarouselSpeedSeconds { get; set; } = 4;
}
