/*
 * Builds the raw ESC/POS byte sequences that a thermal receipt printer reads. Fixed commands are
 * properties and commands that take parameters are methods, and Combine joins any number of them
 * into one buffer to send. Every property body is a collection expression, so each read returns a
 * new array that a caller can change without affecting later reads. Text, rules and barcode data
 * are encoded as ASCII, while QR data and TextUtf8 are encoded as UTF-8.
 */
using System.Text;

namespace WelbeRa.App.Shared.Services.Printing;

/// <summary>
/// ESC/POS command constants and helpers for thermal printers.
/// </summary>
public static class EscPosCommands
{
    // Initialize printer
    public static byte[] Initialize => [0x1B, 0x40];

    // Text formatting
    public static byte[] BoldOn => [0x1B, 0x45, 0x01];
    public static byte[] BoldOff => [0x1B, 0x45, 0x00];
    public static byte[] UnderlineOn => [0x1B, 0x2D, 0x01];
    public static byte[] UnderlineOff => [0x1B, 0x2D, 0x00];
    /// <summary>
    /// The size commands share one prefix and differ only in the last mode byte, so sending one
    /// overrides the size set by another; NormalSize is the way back.
    /// </summary>
    public static byte[] DoubleHeightOn => [0x1B, 0x21, 0x10];
    public static byte[] DoubleWidthOn => [0x1B, 0x21, 0x20];
    public static byte[] DoubleSizeOn => [0x1B, 0x21, 0x30];
    public static byte[] NormalSize => [0x1B, 0x21, 0x00];

    // Invert
    public static byte[] InvertOn => [0x1D, 0x42, 0x01];
    public static byte[] InvertOff => [0x1D, 0x42, 0x00];

    // Alignment
    public static byte[] AlignLeft => [0x1B, 0x61, 0x00];
    public static byte[] AlignCenter => [0x1B, 0x61, 0x01];
    public static byte[] AlignRight => [0x1B, 0x61, 0x02];

    // Line spacing
    public static byte[] SetLineSpacing(byte n) => [0x1B, 0x33, n];
    public static byte[] DefaultLineSpacing => [0x1B, 0x32];

    // Paper control
    public static byte[] LineFeed => [0x0A];
    public static byte[] CarriageReturn => [0x0D];
    /// <summary>
    /// Counts above 255 are clamped so they fit the single parameter byte; FeedLines(300) sends
    /// 255.
    /// </summary>
    public static byte[] FeedLines(int n) => [0x1B, 0x64, (byte)Math.Min(n, 255)];
    public static byte[] FeedToCut => [0x1B, 0x64, 0x03];

    // Cut paper
    public static byte[] FullCut => [0x1D, 0x56, 0x00];
    public static byte[] PartialCut => [0x1D, 0x56, 0x01];
    public static byte[] FeedAndPartialCut => [0x1D, 0x56, 0x42, 0x00];
    /// <summary>
    /// Uses the same 255 clamp as FeedLines; FeedAndPartialCut is this command with a feed of zero.
    /// </summary>
    public static byte[] FeedAndCut(int feedLines) => [0x1D, 0x56, 0x42, (byte)Math.Min(feedLines, 255)];

    // Cash drawer kick
    public static byte[] OpenCashDrawerPin2 => [0x1B, 0x70, 0x00, 0x19, 0xFA];
    public static byte[] OpenCashDrawerPin5 => [0x1B, 0x70, 0x01, 0x19, 0xFA];
    /// <summary>
    /// Alias for the pin 2 sequence, and like the other properties it gives a new array on each
    /// read.
    /// </summary>
    public static byte[] OpenCashDrawer => OpenCashDrawerPin2;

    // Barcode
    public static byte[] SetBarcodeHeight(byte height) => [0x1D, 0x68, height];
    /// <summary>
    /// Widths above 6 are capped, so SetBarcodeWidth(9) sends 6.
    /// </summary>
    public static byte[] SetBarcodeWidth(byte width) => [0x1D, 0x77, Math.Min(width, (byte)6)];
    public static byte[] PrintBarcode128(string data)
    {
        var bytes = new List<byte> { 0x1D, 0x6B, 0x49 }; // CODE128
        // The length byte counts the data plus the two code-set prefix bytes appended next, so
        // "12345" gives 7.
        bytes.Add((byte)(data.Length + 2));
        bytes.Add(0x7B); // { 
        bytes.Add(0x42); // B (Code B)
        // ASCII encoding turns characters outside ASCII into '?'.
        bytes.AddRange(Encoding.ASCII.GetBytes(data));
        return bytes.ToArray();
    }

    // QR Code (GS ( k command set)
    public static byte[] PrintQRCode(string data, int size = 6)
    {
        // Model, module size, error correction, stored data and print are appended in that order,
        // and the final print step renders the data stored just before it.
        var bytes = new List<byte>();
        // Store QR data
        bytes.AddRange([0x1D, 0x28, 0x6B, 0x04, 0x00, 0x31, 0x41, 0x32, 0x00]); // Model 2
        // Set module size
        bytes.AddRange([0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x43, (byte)Math.Min(size, 16)]);
        // Set error correction level (L=48, M=49, Q=50, H=51)
        bytes.AddRange([0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x45, 0x31]); // Medium
        // Store QR code data
        var qrData = Encoding.UTF8.GetBytes(data);
        // Counts the UTF-8 byte length plus the three fixed bytes that follow the length field, so
        // "é" adds 2 rather than 1.
        var storeLen = qrData.Length + 3;
        // Splits the length into a low byte and a high byte: 6 data bytes give storeLen 9, sent as
        // 9, 0, and 300 data bytes give 303, sent as 47, 1.
        bytes.AddRange([0x1D, 0x28, 0x6B, (byte)(storeLen % 256), (byte)(storeLen / 256), 0x31, 0x50, 0x30]);
        bytes.AddRange(qrData);
        // Print QR code
        bytes.AddRange([0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x51, 0x30]);
        return bytes.ToArray();
    }

    // Print horizontal line
    public static byte[] HorizontalLine(int charWidth) =>
        Encoding.ASCII.GetBytes(new string('-', charWidth));

    /// <summary>
    /// Both rule helpers return exactly charWidth characters, so the caller must pass the column
    /// count for the paper; a width of 0 gives an empty array.
    /// </summary>
    public static byte[] HorizontalDoubleLine(int charWidth) =>
        Encoding.ASCII.GetBytes(new string('=', charWidth));

    // Character code table selection
    public static byte[] SelectCodeTable(byte table) => [0x1B, 0x74, table];
    public static byte[] SelectUtf8 => [0x1B, 0x74, 0x00];

    // Text encoding
    public static byte[] Text(string text) => Encoding.ASCII.GetBytes(text);
    public static byte[] TextUtf8(string text) => Encoding.UTF8.GetBytes(text);
    /// <summary>
    /// Carriage return followed by line feed, which is two bytes where LineFeed sends one.
    /// </summary>
    public static byte[] NewLine => [0x0D, 0x0A];

    // Combine multiple byte arrays
    public static byte[] Combine(params byte[][] arrays)
    {
        // Sizes the result once from the total length; Combine(Initialize, BoldOn) gives 5 bytes
        // and no arguments give an empty array.
        var result = new byte[arrays.Sum(a => a.Length)];
        var offset = 0;
        foreach (var array in arrays)
        {
            Buffer.BlockCopy(array, 0, result, offset, array.Length);
            // Moving the offset places each array directly after the previous one, so argument
            // order is kept.
            offset += array.Length;
        }
        return result;
    }
}
