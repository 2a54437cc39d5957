// Stand-in for SimpleJSON: a small working JSON tree, parse and print. Not the real library.
// The leaf nodes: string, number (printed with the invariant culture), true/false, null.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONString : JSONNode
    {
        private string value;

        public JSONString(string value)
        {
            this.value = value;
        }

        public override string Value
        {
            get { return value; }
        }

        public override string ToString()
        {
            return Quote(value);
        }

        internal static string Quote(string text)
        {
            return JsonSerializer.Serialize(text);
        }
    }

    public class JSONNumber : JSONNode
    {
        private double value;

        public JSONNumber(double value)
        {
            this.value = value;
        }

        public override string Value
        {
            get { return value.ToString("R", CultureInfo.InvariantCulture); }
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public class JSONBool : JSONNode
    {
        private bool value;

        public JSONBool(bool value)
        {
            this.value = value;
        }

        public override string Value
        {
            get { return value ? "true" : "false"; }
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// Value stays empty in this stub, whereas SimpleJSON's JSONNull gives "null".
    /// </summary>
    public class JSONNull : JSONNode
    {
        public override string ToString()
        {
            return "null";
        }
    }
}
