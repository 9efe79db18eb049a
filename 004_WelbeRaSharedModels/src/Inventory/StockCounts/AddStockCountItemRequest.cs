using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.Inventory.StockCounts
{
    using System.ComponentModel.DataAnnotations;
    using System.Collections.Generic;

    /// <summary>
    /// Exactly one of ProductId and ProductVariantId must be set. Bin and batch stay optional
    /// either way.
    /// </summary>
    public class AddStockCountItemRequest : IValidatableObject
    {
        /// <summary>
        /// Product ID to count. Use this for simple products WITHOUT variants.
        /// Mutually exclusive with ProductVariantId.
        /// </summary>
        public Guid? ProductId { get; set; }

        /// <summary>
        /// ProductVariant ID to count. Use this for products WITH variants.
        /// This is the precise, variant-accurate way to track stock counts.
        /// Mutually exclusive with ProductId. RECOMMENDED for variant-enabled products.
        /// </summary>
        public Guid? ProductVariantId { get; set; }

        /// <summary>
        /// Optional: Specific bin location within the warehouse
        /// </summary>
        public Guid? BinId { get; set; }

        /// <summary>
        /// Optional: Specific batch for finer, batch-level tracking
        /// </summary>
        public Guid? BatchId { get; set; }

        /// <summary>
        /// Both checks yield independently; since they are mutually exclusive conditions, at most
        /// one result comes back. Both results name both members, so a form marks the two fields
        /// together.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (!ProductId.HasValue && !ProductVariantId.HasValue)
            {
                yield return new ValidationResult(
                    "Either ProductId or ProductVariantId must be provided",
                    new[] { nameof(ProductId), nameof(ProductVariantId) });
            }

            if (ProductId.HasValue && ProductVariantId.HasValue)
            {
                yield return new ValidationResult(
                    "Only one of ProductId or ProductVariantId should be provided",
                    new[] { nameof(ProductId), nameof(ProductVariantId) });
            }
        }
    }
}
