/*
 * Renders customer receipts, kitchen tickets, void and refund slips and X/Z report slips into
 * printer bytes through ReceiptService, then sends them to the branch's active printer of the
 * needed kind. Most print paths follow the same steps: load the branch receipt settings (or fresh
 * defaults), build a data model, render it to bytes, find a printer via the branch id from
 * PosConfigurationService and the printers in BranchDataCache, and route by connection type to
 * IPrinterService. Settings and printers are looked up again on every call, and no state is kept
 * apart from the injected services. Most public methods turn thrown exceptions into a failed
 * PrintResult instead of rethrowing.
 */
using WelbeRa.App.Shared.Models.Printing;
using WelbeRa.App.Shared.Services.Offline;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.Orders;
using WelbeRa.Shared.Models.POS.Printing;
using WelbeRa.Shared.Models.POS.Reports;

namespace WelbeRa.App.Shared.Services.Printing;

/// <summary>
/// High-level service for printing order receipts and kitchen tickets.
/// </summary>
public class OrderPrintService
{
    /// <summary>
    /// Does the actual transport work (network, Bluetooth, local) and opens the cash drawer; this
    /// class only chooses which call to make.
    /// </summary>
    private readonly IPrinterService _printerService;
    /// <summary>
    /// Turns the data models built here into printer bytes at a given paper width.
    /// </summary>
    private readonly ReceiptService _receiptService;
    /// <summary>
    /// Holds per-branch printer lists and receipt settings, keyed by the branch id read from
    /// _posConfig.
    /// </summary>
    private readonly BranchDataCache _branchData;
    /// <summary>
    /// Source of the current branch config; when it yields null, no printer is found and default
    /// receipt settings are used.
    /// </summary>
    private readonly PosConfigurationService _posConfig;

    public OrderPrintService(
        IPrinterService printerService, 
        ReceiptService receiptService,
        BranchDataCache branchData,
        PosConfigurationService posConfig)
    {
        _printerService = printerService;
        _receiptService = receiptService;
        _branchData = branchData;
        _posConfig = posConfig;
    }

    /// <summary>
    /// Print a customer receipt for an order using the branch's receipt settings.
    /// </summary>
    public async Task<PrintResult> PrintOrderReceiptAsync(
        OrderDto order,
        CancellationToken cancellationToken = default)
    {
        // The try covers settings lookup, rendering and sending, so any of them failing comes back
        // as PrintResult.Failed rather than an exception.
        try
        {
            // Get receipt settings for the branch
            var settings = await GetReceiptSettingsAsync();
            
            // The receipt is rendered before the printer lookup, so rendering errors surface even
            // when no printer is configured.
            var receiptData = BuildReceiptData(order, settings);
            // Paper width here comes from branch settings, unlike the kitchen ticket, which is
            // fixed at 80.
            var receiptBytes = _receiptService.GenerateOrderReceipt(receiptData, settings.DefaultPaperWidth);

            // Get default receipt printer
            var printer = await GetDefaultPrinterAsync("Receipt", cancellationToken);
            
            // Null when branch config is missing or when no active printer has a type whose name
            // matches "Receipt".
            if (printer == null)
            {
                return PrintResult.Failed("No receipt printer configured. Please configure a printer in settings.");
            }

            // Goes through the PrinterDto overload, which maps connection type and port defaults
            // before dispatching.
            return await PrintToPrinterAsync(printer, receiptBytes, cancellationToken);
        }
        catch (Exception ex)
        {
            // The exception object is attached as well as its message, so callers can log the full
            // details.
            return PrintResult.Failed($"Print error: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Print a kitchen ticket (KOT) for new order items.
    /// </summary>
    public async Task<PrintResult> PrintKitchenTicketAsync(
        OrderDto order,
        List<OrderItemDto> items,
        string? stationName = null,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Only the items passed in are printed, not order.Items, so the caller decides which
            // lines go to the kitchen.
            var ticketData = BuildKitchenTicketData(order, items, stationName);
            // No receipt settings are loaded for tickets, so the 80 width is fixed and no header,
            // footer or feed-line values are passed.
            var kotBytes = _receiptService.GenerateKitchenTicket(ticketData, 80);

            // Get default kitchen printer
            var printer = await GetDefaultPrinterAsync("Kitchen", cancellationToken);
            
            if (printer == null)
            {
                return PrintResult.Failed("No kitchen printer configured. Please configure a printer in settings.");
            }

            // Same dispatch path as receipts, but the printer was chosen by the "Kitchen" type
            // name.
            return await PrintToPrinterAsync(printer, kotBytes, cancellationToken);
        }
        catch (Exception ex)
        {
            return PrintResult.Failed($"Print error: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Print raw bytes to a specific printer.
    /// </summary>
    public async Task<PrintResult> PrintToPrinterAsync(
        PrinterDto printer,
        byte[] data,
        CancellationToken cancellationToken = default)
    {
        // Mapping defaults an unknown connection type to Network and a missing or non-positive
        // port to 9100.
        var printerInfo = MapToPrinterInfo(printer);
        return await PrintToPrinterAsync(printerInfo, data, cancellationToken);
    }

    /// <summary>
    /// Print raw bytes to a specific printer by PrinterInfo.
    /// </summary>
    public async Task<PrintResult> PrintToPrinterAsync(
        PrinterInfo printerInfo,
        byte[] data,
        CancellationToken cancellationToken = default)
    {
        // Each arm passes only the address field its transport uses, asserted non-null with '!'.
        // MapToPrinterInfo never yields another enum value, so the default arm is reached only by
        // PrinterInfo built by callers. There is no try here, so transport exceptions reach direct
        // callers of this overload.
        return printerInfo.ConnectionType switch
        {
            PrinterConnectionType.Network => await _printerService.PrintToNetworkAsync(
                printerInfo.IpAddress!, printerInfo.Port, data, cancellationToken),
            
            PrinterConnectionType.Bluetooth => await _printerService.PrintToBluetoothAsync(
                printerInfo.BluetoothAddress!, data, cancellationToken),
            
            PrinterConnectionType.Usb => await _printerService.PrintToLocalAsync(
                printerInfo.LocalPrinterName!, data, cancellationToken),
            
            _ => PrintResult.Failed("Unknown printer connection type")
        };
    }

    /// <summary>
    /// Print a void receipt for an order.
    /// </summary>
    public async Task<PrintResult> PrintVoidReceiptAsync(
        OrderDto order,
        string voidReason,
        string? voidedBy = null,
        string? approvedBy = null,
        CancellationToken cancellationToken = default)
    {
        // Same settings, render, find printer, send order as the customer receipt, with the same
        // exception handling.
        try
        {
            // Get receipt settings for the branch
            var settings = await GetReceiptSettingsAsync();
            
            // Without an order number, the first 8 characters of the order Guid are used,
            // upper-cased; a Guid starting "3f2a9c1b-" prints as "3F2A9C1B". Every order item is
            // listed. Quantity is cast to int, so 2.5 prints as 2 while TotalPrice keeps the full
            // line total. VoidDate is local time, whereas the kitchen ticket uses UTC.
            var voidData = new VoidReceiptData
            {
                OrderNumber = order.OrderNumber ?? order.Id.ToString()[..8].ToUpper(),
                TableName = order.TableName,
                OrderDate = order.CreatedOn,
                VoidDate = DateTime.Now,
                VoidReason = voidReason,
                VoidedBy = voidedBy,
                ApprovedBy = approvedBy,
                Items = order.Items?.Select(i => new ReceiptItem
                {
                    Name = i.Name,
                    Quantity = (int)i.Quantity,
                    UnitPrice = i.UnitPrice,
                    TotalPrice = i.Total
                }).ToList() ?? [],
                OriginalTotal = order.TotalAmount,
                HeaderLine1 = settings.HeaderLine1,
                HeaderLine2 = settings.HeaderLine2,
                FeedLinesBeforeCut = settings.FeedLinesBeforeCut
            };

            // Void slips carry header lines but no footer, unlike refund slips, which pass
            // FooterLine1.
            var receiptBytes = _receiptService.GenerateVoidReceipt(voidData, settings.DefaultPaperWidth);
            // Looked up after rendering, so a missing printer is reported only once the bytes
            // exist.
            var printer = await GetDefaultPrinterAsync("Receipt", cancellationToken);
            
            if (printer == null)
            {
                return PrintResult.Failed("No receipt printer configured. Please configure a printer in settings.");
            }

            return await PrintToPrinterAsync(printer, receiptBytes, cancellationToken);
        }
        catch (Exception ex)
        {
            return PrintResult.Failed($"Print error: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Print a refund receipt for an order.
    /// </summary>
    public async Task<PrintResult> PrintRefundReceiptAsync(
        OrderDto order,
        decimal refundAmount,
        string refundType,
        string refundMethod,
        string refundReason,
        string? refundNumber = null,
        List<OrderItemDto>? refundedItems = null,
        string? processedBy = null,
        string? approvedBy = null,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // Get receipt settings for the branch
            var settings = await GetReceiptSettingsAsync();
            
            // When no refund number is given, a random 8-character one is made from a new Guid;
            // nothing stores it, so printing again gives a different number. Only refundedItems
            // are listed, and null gives an empty list, while OriginalTotal still comes from the
            // whole order.
            var refundData = new RefundReceiptData
            {
                OrderNumber = order.OrderNumber ?? order.Id.ToString()[..8].ToUpper(),
                TableName = order.TableName,
                OrderDate = order.CreatedOn,
                RefundNumber = refundNumber ?? Guid.NewGuid().ToString()[..8].ToUpper(),
                RefundDate = DateTime.Now,
                RefundType = refundType,
                RefundMethod = refundMethod,
                RefundReason = refundReason,
                ProcessedBy = processedBy,
                ApprovedBy = approvedBy,
                Items = refundedItems?.Select(i => new ReceiptItem
                {
                    Name = i.Name,
                    Quantity = (int)i.Quantity,
                    UnitPrice = i.UnitPrice,
                    TotalPrice = i.Total
                }).ToList() ?? [],
                OriginalTotal = order.TotalAmount,
                RefundAmount = refundAmount,
                HeaderLine1 = settings.HeaderLine1,
                HeaderLine2 = settings.HeaderLine2,
                FooterLine1 = settings.FooterLine1,
                FeedLinesBeforeCut = settings.FeedLinesBeforeCut
            };

            // The refund amount is printed as passed and not checked against OriginalTotal or the
            // item totals.
            var receiptBytes = _receiptService.GenerateRefundReceipt(refundData, settings.DefaultPaperWidth);
            var printer = await GetDefaultPrinterAsync("Receipt", cancellationToken);
            
            if (printer == null)
            {
                return PrintResult.Failed("No receipt printer configured. Please configure a printer in settings.");
            }

            return await PrintToPrinterAsync(printer, receiptBytes, cancellationToken);
        }
        catch (Exception ex)
        {
            return PrintResult.Failed($"Print error: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Print an X Report (current shift summary) on the default receipt printer.
    /// </summary>
    public Task<PrintResult> PrintXReportAsync(
        XReportDto report,
        CancellationToken cancellationToken = default)
    {
        // Details uses a collection initializer, so the rows are added to the list ReportSlipData
        // already creates.
        var slip = new ReportSlipData
        {
            Title = "X-REPORT",
            Details =
            {
                new ReportSlipRow("Branch", report.BranchName),
                new ReportSlipRow("Shift", report.ShiftNumber),
                new ReportSlipRow("Cashier", report.EmployeeName),
                new ReportSlipRow("Started", LocalTime(report.ShiftStartedAt))
            }
        };
        // Added after the initializer because the value depends on whether the shift has ended; an
        // open shift prints "Still open".
        slip.Details.Add(new ReportSlipRow("Ended", report.ShiftEndedAt.HasValue ? LocalTime(report.ShiftEndedAt.Value) : "Still open"));

        // Unlike the Z report, there is no service-charge row here.
        slip.Sections.Add(new ReportSlipSection
        {
            Heading = "Sales",
            Rows =
            {
                new ReportSlipRow("Orders", report.TotalOrders.ToString()),
                new ReportSlipRow("Gross sales", Amount(report.GrossSales)),
                new ReportSlipRow("Discounts", Amount(report.Discounts)),
                new ReportSlipRow("Net sales", Amount(report.NetSales), Bold: true),
                new ReportSlipRow("Tax", Amount(report.TaxCollected)),
                new ReportSlipRow("Tips", Amount(report.Tips)),
                new ReportSlipRow("Average order", Amount(report.AverageOrderValue))
            }
        });

        // OrderTypeSection drops order types with no orders, so a shift with only take-out shows
        // one row.
        slip.Sections.Add(OrderTypeSection(
            (report.OrderTypes.DineInOrders, report.OrderTypes.DineInSales),
            (report.OrderTypes.TakeOutOrders, report.OrderTypes.TakeOutSales),
            (report.OrderTypes.DeliveryOrders, report.OrderTypes.DeliverySales),
            (report.OrderTypes.CateringOrders, report.OrderTypes.CateringSales)));

        // One row per payment method, labelled with its transaction count, such as "Cash (12)";
        // unlike the Z report, no total row is appended.
        slip.Sections.Add(new ReportSlipSection
        {
            Heading = "Payments",
            Rows = report.PaymentBreakdown
                .Select(p => new ReportSlipRow($"{p.PaymentMethodName} ({p.TransactionCount})", Amount(p.TotalAmount)))
                .ToList()
        });

        // No manager-override count is passed, so the adjustment section has exactly three rows.
        slip.Sections.Add(AdjustmentSection(
            (report.Adjustments.VoidCount, report.Adjustments.VoidAmount),
            (report.Adjustments.CompCount, report.Adjustments.CompAmount),
            (report.Adjustments.RefundCount, report.Adjustments.RefundAmount)));

        // Without a drawer, the section keeps the plain heading but has no rows. Refunds and
        // paid-out are negated so they print as deductions: CashRefunds of 25 prints as "-25.00".
        slip.Sections.Add(new ReportSlipSection
        {
            Heading = report.CashDrawer is { } x ? $"Cash drawer {x.DrawerNumber}" : "Cash drawer",
            Rows = report.CashDrawer is { } d
                ? new List<ReportSlipRow>
                {
                    new("Opening float", Amount(d.OpeningAmount)),
                    new("Cash sales", Amount(d.CashSales)),
                    new("Cash refunds", Amount(-d.CashRefunds)),
                    new("Paid in", Amount(d.PaidIn)),
                    new("Paid out", Amount(-d.PaidOut)),
                    new("Expected in drawer", Amount(d.CurrentExpectedAmount), Bold: true)
                }
                : []
        });

        // The footer total repeats net sales, which also appears inside the Sales section.
        slip.GrandTotal = new ReportSlipRow("NET SALES", Amount(report.NetSales));
        // The method is not async, so an exception while building the slip is thrown to the caller
        // instead of becoming a failed PrintResult; only settings, rendering and sending are
        // caught.
        return PrintReportSlipAsync(slip, cancellationToken);
    }

    /// <summary>
    /// Print a Z Report (end-of-day close-out) on the default receipt printer.
    /// </summary>
    public Task<PrintResult> PrintZReportAsync(
        ZReportDto report,
        CancellationToken cancellationToken = default)
    {
        // Kept in a local because the cash reconciliation section reads many of its fields.
        var cash = report.CashReconciliation;
        // The whole slip is built in one initializer. The business date is formatted as it is,
        // without the local-time conversion used for the open and close timestamps. Drawer rows
        // appear only when there is more than one drawer, warnings print as rows with an empty
        // value, and SignatureLine adds a signature line to the slip.
        var slip = new ReportSlipData
        {
            Title = "Z-REPORT",
            Details =
            {
                new ReportSlipRow("Branch", report.BranchName),
                new ReportSlipRow("Business date", report.BusinessDate.ToString("dd/MM/yyyy")),
                new ReportSlipRow("Report #", report.ReportNumber.ToString()),
                new ReportSlipRow("Opened", report.BusinessDayOpenedAt.HasValue ? LocalTime(report.BusinessDayOpenedAt.Value) : "-"),
                new ReportSlipRow("Closed", report.BusinessDayClosedAt.HasValue ? LocalTime(report.BusinessDayClosedAt.Value) : "Still open")
            },
            Sections =
            {
                new ReportSlipSection
                {
                    // Unlike the X report, this section includes service charges, and discounts
                    // and tips come from the day totals.
                    Heading = "Sales",
                    Rows =
                    {
                        new ReportSlipRow("Orders", report.TotalOrders.ToString()),
                        new ReportSlipRow("Gross sales", Amount(report.GrossSales)),
                        new ReportSlipRow("Discounts", Amount(report.TotalDiscounts)),
                        new ReportSlipRow("Net sales", Amount(report.NetSales), Bold: true),
                        new ReportSlipRow("Tax", Amount(report.TaxCollected)),
                        new ReportSlipRow("Service charges", Amount(report.ServiceCharges)),
                        new ReportSlipRow("Tips", Amount(report.TotalTips)),
                        new ReportSlipRow("Average order", Amount(report.AverageOrderValue))
                    }
                },
                OrderTypeSection(
                    (report.OrderTypes.DineInOrders, report.OrderTypes.DineInSales),
                    (report.OrderTypes.TakeOutOrders, report.OrderTypes.TakeOutSales),
                    (report.OrderTypes.DeliveryOrders, report.OrderTypes.DeliverySales),
                    (report.OrderTypes.CateringOrders, report.OrderTypes.CateringSales)),
                new ReportSlipSection
                {
                    Heading = "Payments",
                    Rows = report.PaymentMethods
                        .Select(p => new ReportSlipRow($"{p.PaymentMethodName} ({p.TransactionCount})", Amount(p.TotalAmount)))
                        .Append(new ReportSlipRow("Total received", Amount(report.TotalPaymentsReceived), Bold: true))
                        .ToList()
                },
                new ReportSlipSection
                {
                    Heading = "Cash reconciliation",
                    Rows =
                    {
                        new ReportSlipRow("Opening float", Amount(cash.TotalOpeningCash)),
                        new ReportSlipRow("Cash sales", Amount(cash.TotalCashSales)),
                        new ReportSlipRow("Cash refunds", Amount(-cash.TotalCashRefunds)),
                        new ReportSlipRow("Paid in", Amount(cash.TotalPaidIn)),
                        new ReportSlipRow("Paid out", Amount(-cash.TotalPaidOut)),
                        new ReportSlipRow("Expected cash", Amount(cash.ExpectedClosingCash), Bold: true),
                        new ReportSlipRow("Counted cash", Amount(cash.ActualClosingCash)),
                        new ReportSlipRow("Variance", Amount(cash.TotalVariance), Bold: true)
                    }
                },
                new ReportSlipSection
                {
                    Heading = "Drawers",
                    Rows = cash.Drawers.Count > 1
                        ? cash.Drawers.Select(d => new ReportSlipRow($"Drawer {d.DrawerNumber} variance", Amount(d.Variance))).ToList()
                        : []
                },
                new ReportSlipSection
                {
                    Heading = $"Shifts ({report.TotalShifts})",
                    Rows = report.Shifts
                        .Select(s => new ReportSlipRow($"{s.EmployeeName} ({s.OrderCount})", Amount(s.TotalSales)))
                        .ToList()
                },
                AdjustmentSection(
                    (report.Adjustments.TotalVoidCount, report.Adjustments.TotalVoidAmount),
                    (report.Adjustments.TotalCompCount, report.Adjustments.TotalCompAmount),
                    (report.Adjustments.TotalRefundCount, report.Adjustments.TotalRefundAmount),
                    report.Adjustments.TotalManagerOverrides),
                new ReportSlipSection
                {
                    Heading = "Warnings",
                    Rows = report.Warnings.Select(w => new ReportSlipRow(w, string.Empty)).ToList()
                }
            },
            GrandTotal = new ReportSlipRow("GRAND TOTAL", Amount(report.GrandTotal)),
            SignatureLine = true
        };

        // Shares the X report's path for headers, rendering and printer lookup; like it,
        // exceptions thrown while building the slip are not caught.
        return PrintReportSlipAsync(slip, cancellationToken);
    }

    /// <summary>
    /// Header lines and feed setting are written into the slip here, after the sections are built,
    /// so both reports pick them up from the same settings call. The slip passed in is changed in
    /// place.
    /// </summary>
    private async Task<PrintResult> PrintReportSlipAsync(ReportSlipData slip, CancellationToken cancellationToken)
    {
        try
        {
            var settings = await GetReceiptSettingsAsync();
            slip.HeaderLine1 = settings.HeaderLine1;
            slip.HeaderLine2 = settings.HeaderLine2;
            slip.FeedLinesBeforeCut = settings.FeedLinesBeforeCut;

            // Rendered before the printer lookup, as in the other receipt paths.
            var slipBytes = _receiptService.GenerateReportSlip(slip, settings.DefaultPaperWidth);
            var printer = await GetDefaultPrinterAsync("Receipt", cancellationToken);

            if (printer == null)
                return PrintResult.Failed("No receipt printer configured. Please configure a printer in settings.");

            return await PrintToPrinterAsync(printer, slipBytes, cancellationToken);
        }
        catch (Exception ex)
        {
            return PrintResult.Failed($"Print error: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Formats with two decimals and group separators in the current culture: 1234.5 becomes
    /// "1,234.50" under a comma-grouping culture, and -25 becomes "-25.00".
    /// </summary>
    private static string Amount(decimal value) => value.ToString("N2");

    /// <summary>
    /// Converts through ReceiptService.ToLocalTime before formatting as day/month/year with 24-hour
    /// time.
    /// </summary>
    private static string LocalTime(DateTime value) => ReceiptService.ToLocalTime(value).ToString("dd/MM/yyyy HH:mm");

    /// <summary>
    /// Takes a count and sales amount per order type and keeps the labels in a fixed order: dine
    /// in, take out, delivery, catering.
    /// </summary>
    private static ReportSlipSection OrderTypeSection(
        (int Count, decimal Sales) dineIn, (int Count, decimal Sales) takeOut,
        (int Count, decimal Sales) delivery, (int Count, decimal Sales) catering)
    {
        var section = new ReportSlipSection { Heading = "Order types" };
        // Each array entry pairs a label with its (count, sales) tuple, which the foreach
        // deconstructs straight into count and sales.
        foreach (var (label, (count, sales)) in new[]
        {
            ("Dine in", dineIn), ("Take out", takeOut), ("Delivery", delivery), ("Catering", catering)
        })
        {
            // Types with zero or negative counts are skipped; if every count is zero, the section
            // has a heading and no rows.
            if (count > 0)
                section.Rows.Add(new ReportSlipRow($"{label} ({count})", Amount(sales)));
        }
        return section;
    }

    /// <summary>
    /// Voids, comps and refunds always get a row, even with a zero count; the override row is added
    /// only when a value is passed, which the Z report does and the X report does not.
    /// </summary>
    private static ReportSlipSection AdjustmentSection(
        (int Count, decimal Amount) voids, (int Count, decimal Amount) comps,
        (int Count, decimal Amount) refunds, int? managerOverrides = null)
    {
        var section = new ReportSlipSection
        {
            Heading = "Adjustments",
            Rows =
            {
                new ReportSlipRow($"Voids ({voids.Count})", Amount(voids.Amount)),
                new ReportSlipRow($"Comps ({comps.Count})", Amount(comps.Amount)),
                new ReportSlipRow($"Refunds ({refunds.Count})", Amount(refunds.Amount))
            }
        };
        if (managerOverrides.HasValue)
            section.Rows.Add(new ReportSlipRow("Manager overrides", managerOverrides.Value.ToString()));
        return section;
    }

    /// <summary>
    /// Open cash drawer using configured receipt printer.
    /// </summary>
    public async Task<PrintResult> OpenCashDrawerAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            // The drawer is opened through the default receipt printer; no bytes are rendered for
            // it.
            var printer = await GetDefaultPrinterAsync("Receipt", cancellationToken);
            
            if (printer == null)
            {
                return PrintResult.Failed("No receipt printer configured");
            }

            var printerInfo = MapToPrinterInfo(printer);
            // IPrinterService gets the mapped PrinterInfo, so the same connection-type and port
            // defaults apply as for printing.
            return await _printerService.OpenCashDrawerAsync(printerInfo, cancellationToken);
        }
        catch (Exception ex)
        {
            // Uses the "Error:" prefix and not "Print error:", since nothing is printed.
            return PrintResult.Failed($"Error: {ex.Message}", ex);
        }
    }

    // ============================================================
    // HELPER METHODS
    // ============================================================

    private async Task<PrinterDto?> GetDefaultPrinterAsync(string printerType, CancellationToken cancellationToken)
    {
        // Without branch config there is no branch id to look printers up by, so null is returned
        // and callers report that no printer is configured.
        var config = await _posConfig.GetBranchConfigAsync();
        if (config is null) return null;

        var printers = await _branchData.GetPrintersAsync(config.Value.BranchId);
        // The printer type enum name is compared case-insensitively with "Receipt" or "Kitchen",
        // and the first active match in cache order wins. A second active printer of the same type
        // is never chosen here.
        return printers?.Value.FirstOrDefault(p => 
            p.PrinterType.ToString().Equals(printerType, StringComparison.OrdinalIgnoreCase) && 
            p.IsActive);
    }

    /// <summary>
    /// Without branch config or stored settings, a new settings object with a fresh Id is returned,
    /// holding only the type's default values. This fallback is not stored, so each call makes a
    /// new one.
    /// </summary>
    private async Task<ReceiptSettingsDto> GetReceiptSettingsAsync()
    {
        var config = await _posConfig.GetBranchConfigAsync();
        if (config is null) return new ReceiptSettingsDto { Id = Guid.NewGuid() };

        // Read from the branch cache on every print, so edits to settings affect the next slip
        // without any reload step.
        var settingsStored = await _branchData.GetReceiptSettingsAsync(config.Value.BranchId);
        return settingsStored?.Value ?? new ReceiptSettingsDto { Id = Guid.NewGuid() };
    }

    /// <summary>
    /// Copies order totals and every display flag from settings into one flat model, so the
    /// renderer needs neither the order nor the settings. CashierName is always null. The first
    /// payment's method name is printed, or "Pending" when there are no payments. Change is paid
    /// minus total, floored at zero: 50 paid on 42.75 gives 7.25, and 30 paid gives 0.
    /// </summary>
    private ReceiptData BuildReceiptData(OrderDto order, ReceiptSettingsDto settings)
    {
        return new ReceiptData
        {
            OrderNumber = order.OrderNumber ?? order.Id.ToString()[..8].ToUpper(),
            OrderType = order.Type.ToString(),
            TableName = order.TableName,
            OrderDate = order.CreatedOn,
            CashierName = null,
            CustomerName = order.CustomerName,
            Items = order.Items?.Select(i => new ReceiptItem
            {
                Name = i.Name,
                Quantity = (int)i.Quantity,
                UnitPrice = i.UnitPrice,
                TotalPrice = i.Total,
                SpecialInstructions = i.Notes,
                Modifiers = i.Modifiers?.Select(m => m.Name).ToList() ?? []
            }).ToList() ?? [],
            Subtotal = order.Subtotal,
            TaxAmount = order.TaxAmount,
            DiscountAmount = order.DiscountAmount,
            TipAmount = order.TipAmount,
            TotalAmount = order.TotalAmount,
            PaymentMethod = order.Payments?.FirstOrDefault()?.PaymentMethodName ?? "Pending",
            AmountPaid = order.Payments?.Sum(p => p.Amount) ?? 0,
            ChangeAmount = Math.Max(0, (order.Payments?.Sum(p => p.Amount) ?? 0) - order.TotalAmount),
            IsPaid = order.IsPaid,
            HeaderLine1 = settings.HeaderLine1,
            HeaderLine2 = settings.HeaderLine2,
            HeaderLine3 = settings.HeaderLine3,
            FooterLine1 = settings.FooterLine1,
            FooterLine2 = settings.FooterLine2,
            FooterLine3 = settings.FooterLine3,
            ShowOrderType = settings.ShowOrderType,
            ShowTableName = settings.ShowTableName,
            ShowCashierName = settings.ShowCashierName,
            ShowItemModifiers = settings.ShowItemModifiers,
            ShowSpecialInstructions = settings.ShowSpecialInstructions,
            ShowTaxBreakdown = settings.ShowTaxBreakdown,
            ShowOrderNumber = settings.ShowOrderNumber,
            ShowDateTime = settings.ShowDateTime,
            ShowCustomerName = settings.ShowCustomerName,
            ShowPaymentDetails = settings.ShowPaymentDetails,
            FeedLinesBeforeCut = settings.FeedLinesBeforeCut
        };
    }

    /// <summary>
    /// OrderTime is the UTC time of printing, not the order's creation time. IsVoid and IsNew come
    /// from item status; items with any other status print with both false.
    /// </summary>
    private KitchenTicketData BuildKitchenTicketData(OrderDto order, List<OrderItemDto> items, string? stationName)
    {
        return new KitchenTicketData
        {
            OrderNumber = order.OrderNumber ?? order.Id.ToString()[..8].ToUpper(),
            OrderType = order.Type.ToString(),
            TableName = order.TableName,
            OrderTime = DateTime.UtcNow,
            StationName = stationName,
            Items = items.Select(i => new KitchenTicketItem
            {
                Name = i.Name,
                Quantity = (int)i.Quantity,
                Modifiers = i.Modifiers?.Select(m => m.Name).ToList() ?? [],
                SpecialInstructions = i.Notes,
                IsVoid = i.Status == OrderItemStatus.Voided,
                IsNew = i.Status == OrderItemStatus.Pending
            }).ToList(),
            CustomerName = order.CustomerName,
            CustomerNotes = order.Notes
        };
    }

    private PrinterInfo MapToPrinterInfo(PrinterDto dto)
    {
        // Matching ignores case; a null or unrecognised connection type string falls back to
        // Network.
        var connectionType = dto.ConnectionType?.ToLowerInvariant() switch
        {
            "network" => PrinterConnectionType.Network,
            "bluetooth" => PrinterConnectionType.Bluetooth,
            "usb" => PrinterConnectionType.Usb,
            _ => PrinterConnectionType.Network
        };

        // A null, zero or negative port becomes 9100. The other address fields are copied even
        // when they don't match the connection type; only the one for the chosen transport is
        // used.
        return new PrinterInfo
        {
            Id = dto.Id,
            Name = dto.Name,
            ConnectionType = connectionType,
            IpAddress = dto.IpAddress,
            Port = dto.Port is > 0 ? dto.Port.Value : 9100,
            BluetoothAddress = dto.BluetoothAddress,
            LocalPrinterName = dto.LocalPrinterName
        };
    }
}
