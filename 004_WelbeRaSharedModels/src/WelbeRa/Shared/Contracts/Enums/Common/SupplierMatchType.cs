namespace WelbeRa.Shared.Contracts.Enums.Common;

/// <summary>How an OCR invoice was matched to a supplier.</summary>
public enum SupplierMatchType
{
}
