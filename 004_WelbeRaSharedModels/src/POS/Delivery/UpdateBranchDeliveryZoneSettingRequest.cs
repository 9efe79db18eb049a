/*
 * Changes the fee, minimum order, time and active flag of an existing branch zone setting found by
 * Id; branch and zone cannot be changed through it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Delivery
{
    public class UpdateBranchDeliveryZoneSettingRequest
    {
        [Required]
        public Guid Id { get; set; }

        [Required]
        [Range(0, double.MaxValue)]
        public decimal DeliveryFee { get; set; }

        [Range(0, double.MaxValue)]
        public decimal MinimumOrderAmount { get; set; } = 0;

        [Range(1, int.MaxValue)]
        public int EstimatedDeliveryMinutes { get; set; } = 30;

        public bool IsActive { get; set; } = true;
    }
}
