// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Entities.Data): the key/value object sent with requests and events.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        void PutUtfString(string key, string val);
        void PutInt(string key, int val);
        void PutFloat(string key, float val);
        void PutBool(string key, bool val);
        string GetUtfString(string key);
        int GetInt(string key);
        float GetFloat(string key);
        bool GetBool(string key);
    }

    // Values keep the type they were put with; a getter converts numbers (a missing key gives the default).
    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public void PutUtfString(string key, string val) => data[key] = val;
        public void PutInt(string key, int val) => data[key] = val;
        public void PutFloat(string key, float val) => data[key] = val;
        public void PutBool(string key, bool val) => data[key] = val;

        public string GetUtfString(string key) => data.TryGetValue(key, out var v) ? v as string ?? v?.ToString() : null;
        public int GetInt(string key) => (int)Number(key);
        public float GetFloat(string key) => (float)Number(key);
        public bool GetBool(string key) => data.TryGetValue(key, out var v) && v is bool b ? b : Number(key) != 0;

        double Number(string key)
        {
            if (!data.TryGetValue(key, out var v) || v == null || v is bool) return 0;
            if (v is string s) return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
            return Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }

        // For the server stand-in: a copy with the same keys and typed values.
        public SFSObject Clone()
        {
            var o = new SFSObject();
            foreach (var kv in data) o.data[kv.Key] = kv.Value;
            return o;
        }

        public override string ToString() => "{" + string.Join(", ", data) + "}";
    }
}
