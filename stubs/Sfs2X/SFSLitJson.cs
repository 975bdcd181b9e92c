// Replacement of the SmartFoxServer 2X client library: its SFSLitJson namespace, a thin wrapper handing on to the LitJson package.
namespace SFSLitJson
{
    /// <summary>A JSON value. Indexers and casts are LitJson's, so they are as strict as LitJson is.</summary>
    public class JsonData
    {
        readonly LitJson.JsonData inner;

        public JsonData(LitJson.JsonData inner)
        {
            this.inner = inner;
        }

        static JsonData Wrap(LitJson.JsonData data)
        {
            return data == null ? null : new JsonData(data);
        }

        public JsonData this[string key] { get { return Wrap(inner[key]); } }
        public JsonData this[int index] { get { return Wrap(inner[index]); } }
        public int Count { get { return inner.Count; } }

        public static explicit operator int(JsonData data) { return (int)data.inner; }
        public static explicit operator double(JsonData data) { return (double)data.inner; }
        public static explicit operator bool(JsonData data) { return (bool)data.inner; }
        public static explicit operator string(JsonData data) { return (string)data.inner; }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
            return data == null ? null : new JsonData(data);
        }
    }
}
