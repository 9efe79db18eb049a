using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace WelbeRa.App.Shared.Pages;

/// <summary>
/// What the start- and end-of-day pages share: a card with the page's title, a spinner while the
/// page loads, calls whose failure is shown rather than thrown, and the few MudBlazor pieces the
/// pages are built from.
/// </summary>
public abstract class DayPage : ComponentBase
{
    protected bool isLoading = true;
    protected bool isBusy;
    protected string currencySymbol = "$";
    protected string? errorMessage;

    protected abstract string Title { get; }

    protected abstract void RenderContent(RenderTreeBuilder builder);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Elevation", 2);
        builder.AddComponentParameter(2, "Class", "pa-6");
        builder.AddComponentParameter(3, "Style", "max-width: 550px; margin: auto;");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudStack>(0);
            paper.AddComponentParameter(1, "Spacing", 3);
            paper.AddComponentParameter(2, "ChildContent", (RenderFragment)(stack =>
            {
                Text(stack, 0, Typo.h5, Title);
                if (isLoading)
                {
                    stack.OpenComponent<MudProgressCircular>(1);
                    stack.AddComponentParameter(2, "Indeterminate", true);
                    stack.CloseComponent();
                }
                else
                {
                    RenderContent(stack);
                }
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>A call that throws is shown like a refusal, and the buttons are off while it runs.</summary>
    protected async Task RunAsync(Func<Task> action)
    {
        isBusy = true;
        errorMessage = null;
        try
        {
            await action();
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
        }
        isBusy = false;
    }

    protected static void Text(RenderTreeBuilder builder, int sequence, Typo typo, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", typo);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected static void Error(RenderTreeBuilder builder, int sequence, string? message)
    {
        if (string.IsNullOrEmpty(message)) return;
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudAlert>(0);
        builder.AddComponentParameter(1, "Severity", Severity.Error);
        builder.AddComponentParameter(2, "Dense", true);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(alert => alert.AddContent(0, message)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected void Amount(RenderTreeBuilder builder, int sequence, string label, decimal value, Action<decimal> changed)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudNumericField<decimal>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        builder.AddComponentParameter(3, "Min", 0m);
        builder.AddComponentParameter(4, "Format", "0.000");
        builder.AddComponentParameter(5, "Immediate", true);
        builder.AddComponentParameter(6, "Value", value);
        builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal>(this, changed));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected void Button(RenderTreeBuilder builder, int sequence, string text, bool disabled, Func<Task> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Filled);
        builder.AddComponentParameter(2, "Color", Color.Primary);
        builder.AddComponentParameter(3, "Disabled", disabled);
        builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(button => button.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
