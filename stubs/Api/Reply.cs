// Stands in for the backend API of the POS app: the three reply shapes its endpoints use and the
// query reading they share.
using System.Globalization;
using System.Text.Json;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Stubs.Api;

/// <summary>A request the stand-in turns down; each reply shape renders it its own way.</summary>
public sealed class Refusal(string code, string message, int status = 400, string? field = null) : Exception(message)
{
    public string Code { get; } = code;
    public int Status { get; } = status;
    public string? Field { get; } = field;

    public static Refusal NotFound(string what) => new(ApiErrorCodes.NotFound, $"{what} was not found.", 404);
    public static Refusal Invalid(string field, string message) => new(ApiErrorCodes.ValidationError, message, 400, field);

    public Result<T> AsResult<T>() => Field is null
        ? Result<T>.Failure(Message, Code)
        : Result<T>.ValidationFailure(new Dictionary<string, string[]> { [Field] = [Message] });

    public ApiErrorResponse AsError() => Field is null
        ? new ApiErrorResponse { Code = Code, Message = Message, StatusCode = Status }
        : ApiErrorResponse.Validation(Message, new Dictionary<string, string[]> { [Field] = [Message] });
}

public static class Reply
{
    /// <summary>"ENV": HTTP 200 with a Result envelope, a refusal included (isSuccess:false).</summary>
    public static IResult Env<T>(this Store s, Func<T> handler) => s.EnvResult(() => Result<T>.Success(handler()));

    /// <summary>"ENV" where the handler builds the envelope itself (a refusal that still carries data).</summary>
    public static IResult EnvResult<T>(this Store s, Func<Result<T>> handler)
    {
        lock (s)
        {
            try { return Results.Json(handler(), Store.Json); }
            catch (Refusal r) { return Results.Json(r.AsResult<T>(), Store.Json); }
        }
    }

    /// <summary>
    /// "ENV→data": the SDK keeps only Data of a 2xx envelope, so a refusal goes out with its HTTP
    /// status (still as an envelope, which the SDK's error reader understands).
    /// </summary>
    public static IResult EnvData<T>(this Store s, Func<T> handler)
    {
        lock (s)
        {
            try { return Results.Json(Result<T>.Success(handler()), Store.Json); }
            catch (Refusal r) { return Results.Json(r.AsResult<T>(), Store.Json, statusCode: r.Status); }
        }
    }

    /// <summary>"bare": the DTO itself, or an HTTP error status with the ApiErrorResponse body.</summary>
    public static IResult Bare<T>(this Store s, Func<T> handler)
    {
        lock (s)
        {
            try { return Results.Json(handler(), Store.Json); }
            catch (Refusal r) { return Results.Json(r.AsError(), Store.Json, statusCode: r.Status); }
        }
    }

    /// <summary>
    /// Copies the members two types share by name (through JSON), e.g. an entity onto the app's
    /// DTO: the DTO gets exactly the members it declares.
    /// </summary>
    public static T Shape<T>(object source) =>
        JsonSerializer.Deserialize<T>(JsonSerializer.SerializeToUtf8Bytes(source, source.GetType(), Store.Json), Store.Json)!;

    public static Me Me(this HttpContext ctx) => (Me)ctx.Items[nameof(Api.Me)]!;

    // Query values: keys match whatever their case (ASP.NET Core's query is case-insensitive),
    // enums are read as a name or a number; a value that does not parse is refused.
    public static string? Q(this HttpContext ctx, string key) =>
        ctx.Request.Query.TryGetValue(key, out var v) && !string.IsNullOrEmpty(v.ToString()) ? v.ToString() : null;

    public static Guid? QGuid(this HttpContext ctx, string key) => Parse(ctx, key, s => Guid.Parse(s));
    public static bool? QBool(this HttpContext ctx, string key) => Parse(ctx, key, bool.Parse);
    public static int? QInt(this HttpContext ctx, string key) => Parse(ctx, key, s => int.Parse(s, CultureInfo.InvariantCulture));

    /// <summary>A date (yyyy-MM-dd) or an ISO time; times are taken as UTC.</summary>
    public static DateTime? QDate(this HttpContext ctx, string key) => Parse(ctx, key, s =>
        DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));

    public static TEnum? QEnum<TEnum>(this HttpContext ctx, string key) where TEnum : struct, Enum =>
        Parse(ctx, key, s => ParseEnum<TEnum>(s) ?? throw new FormatException());

    public static TEnum? ParseEnum<TEnum>(string s) where TEnum : struct, Enum =>
        Enum.TryParse<TEnum>(s, ignoreCase: true, out var e) ? e : null;

    private static T? Parse<T>(HttpContext ctx, string key, Func<string, T> parse) where T : struct
    {
        if (ctx.Q(key) is not { } s) return null;
        try { return parse(s); }
        catch (Exception e) when (e is FormatException or OverflowException)
        {
            throw Refusal.Invalid(key, $"'{s}' is not a valid value for {key}.");
        }
    }

    /// <summary>One page of a list, counted before paging, as PaginatedList does.</summary>
    public static PaginatedList<T> Page<T>(this HttpContext ctx, IEnumerable<T> items, int defaultSize = 10, int maxSize = 500) =>
        PaginatedList<T>.Create(items, Math.Max(1, ctx.QInt("pageNumber") ?? 1), Math.Clamp(ctx.QInt("pageSize") ?? defaultSize, 1, maxSize));
}
