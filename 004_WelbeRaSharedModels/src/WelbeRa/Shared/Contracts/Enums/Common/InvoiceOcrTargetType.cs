namespace WelbeRa.Shared.Contracts.Enums.Common;

/// <summary>What a confirmed OCR invoice creates; sent by member name.</summary>
public enum InvoiceOcrTargetType
{
    BookStock,
    StockInOnly,
    Both
}
