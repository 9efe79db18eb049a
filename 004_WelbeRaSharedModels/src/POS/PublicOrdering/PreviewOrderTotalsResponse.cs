namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public class PreviewOrderTotalsResponse
{
    public decimal Subtotal { get; set; }
    public decimal DeliveryFee { get; set; }

    /// <summary>
    /// The zone's FreeDeliveryThreshold — the subtotal at which delivery becomes free.
    /// Null when delivery is not being requested, no zone is configured, or the threshold is zero.
    /// Lets the cart drawer fire a "you're Ksh X away from free delivery" strip without re-implementing
    /// the threshold rule on the client.
    /// </summary>
    public decimal? FreeDeliveryThreshold { get; set; }

    /// <summary>
    /// True when the free-delivery threshold is met. Independent of whether DeliveryFee itself dropped to 0
    /// for other reasons (deliveryFeeOff flag, no zone) so the client can show both states correctly.
    /// </summary>
    public bool FreeDeliveryUnlocked { get; set; }

    public PreviewAppliedPromotionDto? CodeAppliedPromotion { get; set; }
    /// <summary>
    /// Carries the reason a supplied PromoCode was not applied. It sits beside CodeAppliedPromotion
    /// for an accepted code.
    /// </summary>
    public string? PromoCodeError { get; set; }

    public List<PreviewAppliedPromotionDto> AutoAppliedPromotions { get; set; } = new();

    /// <summary>
    /// Includes DeliveryFeeDiscount. For example, a TotalDiscount of 150 with a DeliveryFeeDiscount
    /// of 50 leaves 100 as the product discount.
    /// </summary>
    public decimal TotalDiscount { get; set; }

    /// <summary>
    /// The portion of <see cref="TotalDiscount"/> attributable to <i>delivery</i>-discount promotion actions
    /// (LineDiscount/PercentOff/AmountOff targeted at the DeliveryZone). Mirrored from server-side
    /// <c>OrderTotals.DeliveryFeeDiscount</c> so the client can render a separate "–" line for the fee
    /// discount. Without this split the client overstates product discounts and the displayed total
    /// drifts from the actual post-order Total.
    /// </summary>
    public decimal DeliveryFeeDiscount { get; set; }

    public decimal Total { get; set; }
}
