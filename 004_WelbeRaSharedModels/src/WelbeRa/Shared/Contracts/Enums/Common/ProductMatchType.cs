namespace WelbeRa.Shared.Contracts.Enums.Common;

/// <summary>How an OCR line item was matched to a product.</summary>
public enum ProductMatchType
{
}
