using WelbeRa.Shared.Models.POS.VoiceOrders;

namespace WelbeRa.App.Shared.Services.Voice;

/// <summary>What a confirmed voice draft hands off to the cashier to start the order.</summary>
public record VoiceOrderStart(
    List<VoiceOrderDraftLineDto> Lines,
    VoiceTableChoice Table,
    int GuestCount);
