/*
 * Shows a MudBlazor confirmation dialog for voiding an order, with its markup built by hand in
 * BuildRenderTree rather than in Razor markup. The parent supplies Order and IsVisible. The user
 * picks a reason through SelectReason, and enters a manager PIN when RequireManagerApproval holds.
 * CanSubmit decides whether the confirm button is enabled. ConfirmVoid packs the choices into a
 * VoidOrderResult and awaits the parent's OnVoidConfirmed handler. The parent can then report back
 * through a component reference with SetError, SetProcessing or Close. The private form fields are
 * shared by all of these methods, and ResetForm clears them on Cancel and Close.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.App.Shared.Services;

namespace WelbeRa.App.Shared.Components
{
    public class VoidOrderDialog : ComponentBase
    {
        /// <summary>
        /// SVG path markup passed as MudIcon's Icon value, shared by the dialog title and the
        /// confirm button.
        /// </summary>
        private const string VoidIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm5 13.59L15.59 17 12 13.41 8.41 17 7 15.59 10.59 12 7 8.41 8.41 7 12 10.59 15.59 7 17 8.41 13.41 12 17 15.59z\"/>";

        [Parameter]
        public bool IsVisible { get; set; }

        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        [Parameter]
        public OrderDto? Order { get; set; }

        [Parameter]
        public EventCallback<VoidOrderResult> OnVoidConfirmed { get; set; }

        /// <summary>
        /// Compared with a strict greater-than in RequireManagerApproval, so with the default 50.00
        /// an order of exactly 50.00 needs no PIN, but one of 50.01 does.
        /// </summary>
        [Parameter]
        public decimal ApprovalThreshold { get; set; } = 50.00m;

        /// <summary>
        /// When true, the PIN field is never rendered, CanSubmit never asks for a PIN, and the
        /// result's ManagerPin stays null.
        /// </summary>
        [Parameter]
        public bool CanApproveWithoutPin { get; set; } = false;

        [Inject]
        private CurrencyService CurrencyService { get; set; } = null!;

        /// <summary>
        /// "Other" is matched by its literal text in SelectReason, RenderContent, CanSubmit and
        /// ConfirmVoid, so renaming it means changing every one of those comparisons.
        /// </summary>
        private readonly string[] voidReasons = new[]
        {
            "Customer changed mind",
            "Incorrect order",
            "Item unavailable",
            "Quality issue",
            "Customer complaint",
            "Duplicate order",
            "Test order",
            "Other"
        };

        private string? selectedReason;
        private string? customReason;
        private string? managerPin;
        private string? errorMessage;
        private bool isProcessing;
        /// <summary>
        /// Holds "$" until OnInitializedAsync finishes; both the order total and the approval
        /// threshold are prefixed with it.
        /// </summary>
        private string currencySymbol = "$";

        /// <summary>
        /// The close button and Escape key let MudDialog close itself; that path goes through the
        /// VisibleChanged callback registered in BuildRenderTree.
        /// </summary>
        private DialogOptions dialogOptions = new()
        {
            CloseButton = true,
            MaxWidth = MaxWidth.Large,
            FullWidth = true,
            CloseOnEscapeKey = true
        };

        protected override async Task OnInitializedAsync()
        {
            // Blazor renders once when the first await yields and again when it completes, so the
            // first paint may show the default "$" symbol.
            currencySymbol = await CurrencyService.GetCurrencySymbolAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each sequence number marks a fixed position in the source for Blazor's diffing,
            // including those inside the nested fragments. The gaps (4, 18, 136) leave room for
            // the numbers used by RenderTitle, RenderContent and RenderActions.
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "Options", dialogOptions);
            builder.AddComponentParameter(2, "Visible", IsVisible);
            // Keeps the local flag in sync when MudDialog closes itself, through the close button
            // or Escape. Closing this way resets the form and notifies the parent, as Cancel does.
            builder.AddComponentParameter(3, "VisibleChanged", EventCallback.Factory.Create<bool>(this, async (bool value) => { if (value) IsVisible = true; else await Cancel(); }));
            // The three fragments are method groups, so they are re-run on every render and always
            // read the current field values.
            builder.AddAttribute(4, "TitleContent", (RenderFragment)RenderTitle);
            builder.AddAttribute(18, "DialogContent", (RenderFragment)RenderContent);
            builder.AddAttribute(136, "DialogActions", (RenderFragment)RenderActions);
            builder.CloseComponent();
        }

        private void RenderTitle(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudStack>(5);
            builder.AddComponentParameter(6, "Row", true);
            builder.AddComponentParameter(7, "AlignItems", (AlignItems?)AlignItems.Center);
            builder.AddComponentParameter(8, "Spacing", 2);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudIcon>(10);
                title.AddComponentParameter(11, "Icon", VoidIcon);
                title.AddComponentParameter(12, "Color", Color.Error);
                title.CloseComponent();
                title.OpenComponent<MudText>(14);
                title.AddComponentParameter(15, "Typo", Typo.h6);
                title.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, "Void Order")));
                title.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            // Copying Order into a local gives the nested lambdas a non-null reference to capture;
            // with no order, the dialog body renders empty.
            var order = Order;
            if (order == null) return;

            builder.OpenComponent<MudAlert>(19);
            builder.AddComponentParameter(20, "Severity", Severity.Warning);
            builder.AddComponentParameter(21, "Dense", true);
            builder.AddComponentParameter(22, "Class", "mb-3");
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(alert =>
                alert.AddContent(24, "This action cannot be undone. The order will be permanently voided.")));
            builder.CloseComponent();

            builder.OpenComponent<MudStack>(25);
            builder.AddComponentParameter(26, "Spacing", 2);
            builder.AddComponentParameter(27, "Class", "mb-4");
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(details =>
            {
                details.OpenComponent<MudStack>(29);
                details.AddComponentParameter(30, "Row", true);
                details.AddComponentParameter(31, "Justify", (Justify?)Justify.SpaceBetween);
                details.AddAttribute(32, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<MudText>(33);
                    row.AddComponentParameter(34, "Color", Color.Secondary);
                    row.AddAttribute(35, "ChildContent", (RenderFragment)(text => text.AddContent(36, "Order #")));
                    row.CloseComponent();
                    row.OpenComponent<MudText>(38);
                    row.AddComponentParameter(39, "Class", "font-weight-bold");
                    row.AddAttribute(40, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(41, order.OrderNumber ?? order.Id.ToString().Substring(0, 8).ToUpper())));
                    row.CloseComponent();
                }));
                details.CloseComponent();

                details.OpenComponent<MudStack>(43);
                details.AddComponentParameter(44, "Row", true);
                details.AddComponentParameter(45, "Justify", (Justify?)Justify.SpaceBetween);
                details.AddAttribute(46, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<MudText>(47);
                    row.AddComponentParameter(48, "Color", Color.Secondary);
                    row.AddAttribute(49, "ChildContent", (RenderFragment)(text => text.AddContent(50, "Total Amount")));
                    row.CloseComponent();
                    row.OpenComponent<MudText>(52);
                    row.AddComponentParameter(53, "Class", "font-weight-bold");
                    row.AddComponentParameter(54, "Color", Color.Primary);
                    row.AddAttribute(55, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(56, currencySymbol);
                        // "F2" gives two decimals, with no group separators, in the current
                        // culture. A total of 1234.5 with symbol "$" therefore reads "$1234.50".
                        text.AddContent(57, order.TotalAmount.ToString("F2"));
                    }));
                    row.CloseComponent();
                }));
                details.CloseComponent();

                // The table row appears only when TableName is neither null nor empty.
                if (!string.IsNullOrEmpty(order.TableName))
                {
                    details.OpenComponent<MudStack>(58);
                    details.AddComponentParameter(59, "Row", true);
                    details.AddComponentParameter(60, "Justify", (Justify?)Justify.SpaceBetween);
                    details.AddAttribute(61, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenComponent<MudText>(62);
                        row.AddComponentParameter(63, "Color", Color.Secondary);
                        row.AddAttribute(64, "ChildContent", (RenderFragment)(text => text.AddContent(65, "Table")));
                        row.CloseComponent();
                        row.OpenComponent<MudText>(67);
                        row.AddAttribute(68, "ChildContent", (RenderFragment)(text => text.AddContent(69, order.TableName)));
                        row.CloseComponent();
                    }));
                    details.CloseComponent();
                }

                details.OpenComponent<MudStack>(70);
                details.AddComponentParameter(71, "Row", true);
                details.AddComponentParameter(72, "Justify", (Justify?)Justify.SpaceBetween);
                details.AddAttribute(73, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<MudText>(74);
                    row.AddComponentParameter(75, "Color", Color.Secondary);
                    row.AddAttribute(76, "ChildContent", (RenderFragment)(text => text.AddContent(77, "Items")));
                    row.CloseComponent();
                    row.OpenComponent<MudText>(79);
                    row.AddAttribute(80, "ChildContent", (RenderFragment)(text =>
                    {
                        // A null Items collection counts as 0, and " items" is appended whatever
                        // the count.
                        text.AddContent(81, order.Items?.Count ?? 0);
                        text.AddContent(82, " items");
                    }));
                    row.CloseComponent();
                }));
                details.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudDivider>(83);
            builder.AddComponentParameter(84, "Class", "my-3");
            builder.CloseComponent();

            builder.OpenComponent<MudText>(85);
            builder.AddComponentParameter(86, "Typo", Typo.subtitle2);
            builder.AddComponentParameter(87, "Class", "mb-2");
            builder.AddAttribute(88, "ChildContent", (RenderFragment)(text => text.AddContent(89, "Select Void Reason *")));
            builder.CloseComponent();

            builder.OpenComponent<MudStack>(91);
            builder.AddComponentParameter(92, "Spacing", 1);
            builder.AddAttribute(93, "ChildContent", (RenderFragment)(reasons =>
            {
                // Each button's click lambda captures its own loop variable, so clicking a button
                // selects that button's reason. The selected button is drawn filled in the error
                // colour, and the others are outlined.
                foreach (var reason in voidReasons)
                {
                    reasons.OpenComponent<MudButton>(94);
                    reasons.AddComponentParameter(95, "Variant", selectedReason == reason ? Variant.Filled : Variant.Outlined);
                    reasons.AddComponentParameter(96, "Color", selectedReason == reason ? Color.Error : Color.Default);
                    // The same sequence numbers, 94 to 101, repeat for every reason because they
                    // mark source positions, not individual buttons.
                    reasons.AddComponentParameter(97, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectReason(reason)));
                    reasons.AddComponentParameter(98, "FullWidth", true);
                    reasons.AddComponentParameter(99, "Class", "justify-start");
                    reasons.AddAttribute(100, "ChildContent", (RenderFragment)(text => text.AddContent(101, reason)));
                    reasons.CloseComponent();
                }
            }));
            builder.CloseComponent();

            // The free-text field exists only while "Other" is selected. Immediate binding updates
            // customReason on each keystroke, so CanSubmit and the confirm button react as the
            // user types.
            if (selectedReason == "Other")
            {
                builder.OpenComponent<MudTextField<string>>(102);
                builder.AddComponentParameter(103, "Label", "Specify reason");
                builder.AddComponentParameter(104, "Variant", Variant.Outlined);
                builder.AddComponentParameter(105, "Class", "mt-3");
                builder.AddComponentParameter(106, "Immediate", true);
                builder.AddComponentParameter(107, "MaxLength", 200);
                builder.AddComponentParameter(108, "Value", customReason);
                builder.AddComponentParameter(109, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => customReason = value));
                builder.CloseComponent();
            }

            // Re-evaluated on every render from the current Order total and parameters, so the PIN
            // section can appear or disappear when the parent changes them.
            if (RequireManagerApproval)
            {
                builder.OpenComponent<MudDivider>(110);
                builder.AddComponentParameter(111, "Class", "my-3");
                builder.CloseComponent();

                builder.OpenComponent<MudAlert>(113);
                builder.AddComponentParameter(114, "Severity", Severity.Info);
                builder.AddComponentParameter(115, "Dense", true);
                builder.AddComponentParameter(116, "Class", "mb-2");
                builder.AddAttribute(117, "ChildContent", (RenderFragment)(alert =>
                {
                    alert.AddContent(118, "Manager approval required for orders over ");
                    alert.AddContent(119, currencySymbol);
                    alert.AddContent(120, ApprovalThreshold.ToString("F2"));
                }));
                builder.CloseComponent();

                builder.OpenComponent<MudTextField<string>>(122);
                builder.AddComponentParameter(123, "Label", "Manager PIN");
                builder.AddComponentParameter(124, "Variant", Variant.Outlined);
                // The password input type masks the PIN, and MaxLength limits what the field
                // accepts to six characters.
                builder.AddComponentParameter(125, "InputType", InputType.Password);
                builder.AddComponentParameter(126, "Immediate", true);
                builder.AddComponentParameter(127, "MaxLength", 6);
                builder.AddComponentParameter(128, "Value", managerPin);
                builder.AddComponentParameter(129, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => managerPin = value));
                builder.CloseComponent();
            }

            // The message comes from SetError. It is cleared by SelectReason, ConfirmVoid and
            // ResetForm.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                builder.OpenComponent<MudAlert>(130);
                builder.AddComponentParameter(131, "Severity", Severity.Error);
                builder.AddComponentParameter(132, "Dense", true);
                builder.AddComponentParameter(133, "Class", "mt-3");
                builder.AddAttribute(134, "ChildContent", (RenderFragment)(alert => alert.AddContent(135, errorMessage)));
                builder.CloseComponent();
            }
        }

        private void RenderActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(137);
            builder.AddComponentParameter(138, "Variant", Variant.Text);
            builder.AddComponentParameter(139, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            // Cancel is blocked while processing, so the form cannot be reset during a pending
            // OnVoidConfirmed call.
            builder.AddComponentParameter(140, "Disabled", isProcessing);
            builder.AddAttribute(141, "ChildContent", (RenderFragment)(text => text.AddContent(142, "Cancel")));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(144);
            builder.AddComponentParameter(145, "Variant", Variant.Filled);
            builder.AddComponentParameter(146, "Color", Color.Error);
            builder.AddComponentParameter(147, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmVoid));
            // The confirm button stays disabled until CanSubmit holds, and also while a void is in
            // progress.
            builder.AddComponentParameter(148, "Disabled", !CanSubmit || isProcessing);
            builder.AddAttribute(149, "ChildContent", (RenderFragment)(content =>
            {
                // While processing, a spinner and "Processing..." replace the icon and label; the
                // early return skips the normal content.
                if (isProcessing)
                {
                    content.OpenComponent<MudProgressCircular>(150);
                    content.AddComponentParameter(151, "Size", Size.Small);
                    content.AddComponentParameter(152, "Indeterminate", true);
                    content.AddComponentParameter(153, "Class", "mr-2");
                    content.CloseComponent();
                    content.AddMarkupContent(155, "<span>Processing...</span>");
                    return;
                }

                content.OpenComponent<MudIcon>(156);
                content.AddComponentParameter(157, "Icon", VoidIcon);
                content.AddComponentParameter(158, "Class", "mr-1");
                content.CloseComponent();
                content.AddMarkupContent(160, "<span>Void Order</span>");
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// With a null Order, the lifted nullable comparison yields false, so no approval is
        /// required. For example, a total of 75.00 against a threshold of 50.00, with
        /// CanApproveWithoutPin false, gives true; a total of 40.00 gives false.
        /// </summary>
        private bool RequireManagerApproval => Order?.TotalAmount > ApprovalThreshold && !CanApproveWithoutPin;

        /// <summary>
        /// There are three requirements: some reason is chosen; if it is "Other", the custom text
        /// has a non-whitespace character; and if approval applies, the PIN has one too. For
        /// example, "Other" with a custom text of "   " gives false.
        /// </summary>
        private bool CanSubmit =>
            !string.IsNullOrEmpty(selectedReason) &&
            (selectedReason != "Other" || !string.IsNullOrWhiteSpace(customReason)) &&
            (!RequireManagerApproval || !string.IsNullOrWhiteSpace(managerPin));

        /// <summary>
        /// Choosing any reason but "Other" discards previously typed custom text, so going back to
        /// "Other" starts empty. Any displayed error is cleared as well.
        /// </summary>
        private void SelectReason(string reason)
        {
            selectedReason = reason;
            if (reason != "Other")
            {
                customReason = null;
            }
            errorMessage = null;
        }

        /// <summary>
        /// The form is reset and hidden locally before the parent is told, so whatever the parent
        /// does in IsVisibleChanged sees an empty form.
        /// </summary>
        private async Task Cancel()
        {
            ResetForm();
            IsVisible = false;
            await IsVisibleChanged.InvokeAsync(false);
        }

        private async Task ConfirmVoid()
        {
            // Re-checks the same conditions as the button's Disabled flag, because state may have
            // changed between the render and the click.
            if (!CanSubmit || Order == null) return;

            isProcessing = true;
            errorMessage = null;
            // Rendering before the await shows the spinner and disables both buttons for as long
            // as the parent's handler runs.
            StateHasChanged();

            // "Other" is replaced by the typed text, which is sent untrimmed; any other choice is
            // sent as its label, for example "Duplicate order".
            var finalReason = selectedReason == "Other" ? customReason : selectedReason;

            var result = new VoidOrderResult
            {
                OrderId = Order.Id,
                Reason = finalReason,
                ManagerPin = RequireManagerApproval ? managerPin : null
            };

            // The parent's handler does the actual void and may call SetError, SetProcessing or
            // Close during it. When it returns, processing is switched off whatever SetProcessing
            // set meanwhile. The dialog does not hide itself here.
            await OnVoidConfirmed.InvokeAsync(result);
            isProcessing = false;
            StateHasChanged();
        }

        /// <summary>
        /// Called by the parent through a component reference after a failed void. It shows the
        /// message, re-enables the buttons and re-renders at once.
        /// </summary>
        public void SetError(string message)
        {
            errorMessage = message;
            isProcessing = false;
            StateHasChanged();
        }

        /// <summary>
        /// Lets the parent show or clear the processing state on its own, outside ConfirmVoid.
        /// </summary>
        public void SetProcessing(bool processing)
        {
            isProcessing = processing;
            StateHasChanged();
        }

        /// <summary>
        /// Resets the form and hides the dialog locally. It neither raises IsVisibleChanged nor
        /// calls StateHasChanged, so the parent's own visibility value is left as it was, and the
        /// change shows only on the next render.
        /// </summary>
        public void Close()
        {
            ResetForm();
            IsVisible = false;
        }

        /// <summary>
        /// Clears only the form's own state; Order, the parameters and the currency symbol stay as
        /// they are.
        /// </summary>
        private void ResetForm()
        {
            selectedReason = null;
            customReason = null;
            managerPin = null;
            errorMessage = null;
            isProcessing = false;
        }

        /// <summary>
        /// Handed to OnVoidConfirmed. OrderId comes from Order.Id, Reason holds either the chosen
        /// label or the custom text, and ManagerPin is null unless approval was required.
        /// </summary>
        public class VoidOrderResult
        {
            public Guid OrderId { get; set; }
            public string? Reason { get; set; }
            public string? ManagerPin { get; set; }
        }
    }
}
