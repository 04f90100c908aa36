// Stand-in for the JSONObject library (a small JSON tree class used by the game for its messages):
// the members the game calls, with the library's behaviour (AddField on an array or null turns it
// into an object, Add on a null turns it into an array, this[int] past the end gives null).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public double n;
    public bool useInt;
    public long i;
    public bool b;

    public float f { get { return (float)n; } }

    public bool IsNull { get { return type == Type.NULL; } }

    public int Count { get { return list == null ? -1 : list.Count; } }

    public JSONObject() { }

    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.ARRAY) list = new List<JSONObject>();
        else if (t == Type.OBJECT) { list = new List<JSONObject>(); keys = new List<string>(); }
    }

    public JSONObject(bool val) { type = Type.BOOL; b = val; }

    public JSONObject(float val) { SetNumber(val); }

    public JSONObject(double val) { SetNumber(val); }

    public JSONObject(int val) { SetNumber((long)val); }

    public JSONObject(long val) { SetNumber(val); }

    public JSONObject(string json)
    {
        if (json == null) return;
        int pos = 0;
        JSONObject parsed = ParseValue(json, ref pos);
        SkipSpace(json, ref pos);
        if (parsed == null || pos != json.Length) return;   // improper JSON: stays NULL
        type = parsed.type; list = parsed.list; keys = parsed.keys; str = parsed.str;
        n = parsed.n; useInt = parsed.useInt; i = parsed.i; b = parsed.b;
    }

    static JSONObject CreateString(string val) { JSONObject o = new JSONObject(); o.type = Type.STRING; o.str = val; return o; }

    void SetNumber(long val) { type = Type.NUMBER; useInt = true; i = val; n = val; }

    void SetNumber(double val) { type = Type.NUMBER; n = val; }

    // A float keeps its shortest decimal form (0.1f is stored as 0.1, not 0.100000001490116).
    void SetNumber(float val) { SetNumber(double.Parse(val.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)); }

    public JSONObject this[int index]
    {
        get { if (list != null && list.Count > index) return list[index]; return null; }
        set { if (list != null && list.Count > index) list[index] = value; }
    }

    public JSONObject this[string name]
    {
        get { return GetField(name); }
    }

    public JSONObject GetField(string name)
    {
        if (type == Type.OBJECT)
            for (int k = 0; k < keys.Count; k++)
                if (keys[k] == name) return list[k];
        return null;
    }

    public bool HasField(string name) { return GetField(name) != null; }

    public void Add(bool val) { Add(new JSONObject(val)); }
    public void Add(int val) { Add(new JSONObject(val)); }
    public void Add(long val) { Add(new JSONObject(val)); }
    public void Add(float val) { Add(new JSONObject(val)); }
    public void Add(double val) { Add(new JSONObject(val)); }
    public void Add(string val) { Add(CreateString(val)); }

    public void Add(JSONObject obj)
    {
        if (obj == null) return;
        if (type != Type.ARRAY)
        {
            type = Type.ARRAY;
            if (list == null) list = new List<JSONObject>();
        }
        list.Add(obj);
    }

    public void AddField(string name, bool val) { AddField(name, new JSONObject(val)); }
    public void AddField(string name, int val) { AddField(name, new JSONObject(val)); }
    public void AddField(string name, long val) { AddField(name, new JSONObject(val)); }
    public void AddField(string name, string val) { AddField(name, CreateString(val)); }

    public void AddField(string name, JSONObject obj)
    {
        if (obj == null) return;
        if (type != Type.OBJECT)
        {
            if (keys == null) keys = new List<string>();
            if (type == Type.ARRAY)
            {
                // Positional entries keep their places, keyed by their index.
                for (int k = keys.Count; k < list.Count; k++) keys.Add(k.ToString(CultureInfo.InvariantCulture));
            }
            else if (list == null) list = new List<JSONObject>();
            type = Type.OBJECT;
        }
        keys.Add(name);
        list.Add(obj);
    }

    public void Clear()
    {
        type = Type.NULL;
        if (list != null) list.Clear();
        if (keys != null) keys.Clear();
        str = null; n = 0; i = 0; useInt = false; b = false;
    }

    public Dictionary<string, string> ToDictionary()
    {
        if (type != Type.OBJECT) return null;
        Dictionary<string, string> result = new Dictionary<string, string>();
        for (int k = 0; k < list.Count; k++)
        {
            JSONObject val = list[k];
            switch (val.type)
            {
                case Type.STRING: result[keys[k]] = val.str; break;
                case Type.NUMBER: result[keys[k]] = NumberText(val); break;
                case Type.BOOL: result[keys[k]] = val.b + ""; break;
            }
        }
        return result;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    static string NumberText(JSONObject o)
    {
        if (o.useInt) return o.i.ToString(CultureInfo.InvariantCulture);
        // NaN and infinities are written as 0 in this stub, both in ToString and in ToDictionary,
        // unlike the JSONObject library, which writes them as the quoted strings INFINITY,
        // NEGINFINITY and NaN.
        if (double.IsNaN(o.n) || double.IsInfinity(o.n)) return "0";
        return o.n.ToString("R", CultureInfo.InvariantCulture);
    }

    void Write(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING: WriteString(sb, str); break;
            case Type.NUMBER: sb.Append(NumberText(this)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            case Type.NULL: sb.Append("null"); break;
            case Type.BAKED: sb.Append(str); break;
            case Type.ARRAY:
                sb.Append('[');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    list[k].Write(sb);
                }
                sb.Append(']');
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    WriteString(sb, keys[k]);
                    sb.Append(':');
                    list[k].Write(sb);
                }
                sb.Append('}');
                break;
        }
    }

    static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        if (s != null)
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
        sb.Append('"');
    }

    // ---- parsing (returns null on malformed text) ----

    static void SkipSpace(string s, ref int pos)
    {
        while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
    }

    static JSONObject ParseValue(string s, ref int pos)
    {
        SkipSpace(s, ref pos);
        if (pos >= s.Length) return null;
        char c = s[pos];
        if (c == '{')
        {
            JSONObject o = new JSONObject(Type.OBJECT);
            pos++;
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == '}') { pos++; return o; }
            while (true)
            {
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != '"') return null;
                string key = ParseString(s, ref pos);
                if (key == null) return null;
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != ':') return null;
                pos++;
                JSONObject v = ParseValue(s, ref pos);
                if (v == null) return null;
                o.keys.Add(key);
                o.list.Add(v);
                SkipSpace(s, ref pos);
                if (pos >= s.Length) return null;
                if (s[pos] == ',') { pos++; continue; }
                if (s[pos] == '}') { pos++; return o; }
                return null;
            }
        }
        if (c == '[')
        {
            JSONObject a = new JSONObject(Type.ARRAY);
            pos++;
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == ']') { pos++; return a; }
            while (true)
            {
                JSONObject v = ParseValue(s, ref pos);
                if (v == null) return null;
                a.list.Add(v);
                SkipSpace(s, ref pos);
                if (pos >= s.Length) return null;
                if (s[pos] == ',') { pos++; continue; }
                if (s[pos] == ']') { pos++; return a; }
                return null;
            }
        }
        if (c == '"')
        {
            string v = ParseString(s, ref pos);
            return v == null ? null : CreateString(v);
        }
        if (string.CompareOrdinal(s, pos, "true", 0, 4) == 0) { pos += 4; return new JSONObject(true); }
        if (string.CompareOrdinal(s, pos, "false", 0, 5) == 0) { pos += 5; return new JSONObject(false); }
        if (string.CompareOrdinal(s, pos, "null", 0, 4) == 0) { pos += 4; return new JSONObject(); }
        return ParseNumber(s, ref pos);
    }

    static JSONObject ParseNumber(string s, ref int pos)
    {
        int start = pos;
        bool integral = true;
        if (pos < s.Length && (s[pos] == '-' || s[pos] == '+')) pos++;
        while (pos < s.Length)
        {
            char c = s[pos];
            if (c >= '0' && c <= '9') { pos++; continue; }
            if (c == '.' || c == 'e' || c == 'E' || ((c == '-' || c == '+') && (s[pos - 1] == 'e' || s[pos - 1] == 'E')))
            {
                integral = false; pos++; continue;
            }
            break;
        }
        string text = s.Substring(start, pos - start);
        long l;
        if (integral && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
            return new JSONObject(l);
        double d;
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            return new JSONObject(d);
        return null;
    }

    static string ParseString(string s, ref int pos)
    {
        StringBuilder sb = new StringBuilder();
        pos++;   // opening quote
        while (pos < s.Length)
        {
            char c = s[pos++];
            if (c == '"') return sb.ToString();
            if (c != '\\') { sb.Append(c); continue; }
            if (pos >= s.Length) return null;
            char e = s[pos++];
            switch (e)
            {
                case '"': sb.Append('"'); break;
                case '\\': sb.Append('\\'); break;
                case '/': sb.Append('/'); break;
                case 'b': sb.Append('\b'); break;
                case 'f': sb.Append('\f'); break;
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case 'u':
                    int code;
                    if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        return null;
                    sb.Append((char)code);
                    pos += 4;
                    break;
                default: return null;
            }
        }
        return null;
    }
}
