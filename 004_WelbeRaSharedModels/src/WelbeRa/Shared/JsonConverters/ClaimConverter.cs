/*
 * Turns a Claim into a flat JSON object of its five string parts and back, so claims survive a
 * System.Text.Json round trip. Read expects exactly the property names Write emits.
 */
using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WelbeRa.Shared.JsonConverters;

/// <summary>
/// JSON converter for Claim that properly handles serialization/deserialization.
/// </summary>
public class ClaimConverter : JsonConverter<Claim>
{
    public override Claim? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        using var doc = JsonDocument.ParseValue(ref reader);
        var root = doc.RootElement;

        // GetProperty throws if a key is absent. The ?? fallbacks only cover JSON null, and they
        // supply Claim's own defaults for value type and issuer.
        var type = root.GetProperty("type").GetString() ?? string.Empty;
        var value = root.GetProperty("value").GetString() ?? string.Empty;
        var valueType = root.GetProperty("valueType").GetString() ?? "http://www.w3.org/2001/XMLSchema#string";
        var issuer = root.GetProperty("issuer").GetString() ?? "LOCAL AUTHORITY";
        var originalIssuer = root.GetProperty("originalIssuer").GetString() ?? "LOCAL AUTHORITY";

        return new Claim(type, value, valueType, issuer, originalIssuer);
    }

    public override void Write(Utf8JsonWriter writer, Claim value, JsonSerializerOptions options)
    {
        // Subject and Properties are not written, so a claim read back has neither.
        writer.WriteStartObject();
        writer.WriteString("type", value.Type);
        writer.WriteString("value", value.Value);
        writer.WriteString("valueType", value.ValueType);
        writer.WriteString("issuer", value.Issuer);
        writer.WriteString("originalIssuer", value.OriginalIssuer);
        writer.WriteEndObject();
    }
}
