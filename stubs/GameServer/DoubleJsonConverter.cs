// Stand-in helper: writes doubles with a decimal point, as the client's LitJson needs for double fields.
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer
{
    public sealed class DoubleJsonConverter : JsonConverter<double>
    {
        public override double Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.GetDouble();
        }

        public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
        {
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            if (text.IndexOf('.') < 0 && text.IndexOf('E') < 0)
            {
                text += ".0";
            }
            writer.WriteRawValue(text);
        }
    }
}
