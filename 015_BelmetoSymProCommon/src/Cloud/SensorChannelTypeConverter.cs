/*
 * Lets System.Text.Json write a SensorChannelType as its member name and read it back without
 * regard to case.
 */
using System;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace Belmeto.SymProCommon.Cloud
{
    public class SensorChannelTypeConverter : JsonConverter<SensorChannelType>
    {
        public override SensorChannelType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A JSON null or an unknown name surfaces as the descriptive exception thrown by
            // ParseEnum.
            return Belmeto.SymProCommon.Cloud.Enums.ParseEnum<SensorChannelType>(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, SensorChannelType value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString());
        }
    }
}
