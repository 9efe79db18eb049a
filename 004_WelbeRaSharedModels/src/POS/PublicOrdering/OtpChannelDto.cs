/*
 * Channels for one-time codes; numbering starts at one, so zero matches no member.
 */
namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public enum OtpChannelDto
{
    Sms = 1,
    Whatsapp = 2
}
