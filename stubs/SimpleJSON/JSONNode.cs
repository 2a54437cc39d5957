// Stand-in for SimpleJSON: a small working JSON tree, parse and print. Not the real library.
// JSONNode is the base of every node: indexers, typed reads and the implicit conversions the game uses.
using System.Globalization;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        // A key or index that is not there gives a placeholder that builds itself into this node when assigned.
        public virtual JSONNode this[string key]
        {
            get { return new JSONPlaceholder(this, key); }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONPlaceholder(this, index); }
            set { }
        }

        public virtual string Value
        {
            get { return ""; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public int AsInt
        {
            get { return (int)AsDouble(); }
        }

        public float AsFloat
        {
            get { return (float)AsDouble(); }
        }

        public bool AsBool
        {
            get
            {
                bool result;
                return bool.TryParse(Value, out result) && result;
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray ?? new JSONArray(); }
        }

        private double AsDouble()
        {
            double result;
            if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }

        // A missing node (or null) is not stored: assigning it leaves the key out.
        internal static bool IsStorable(JSONNode node)
        {
            return node != null && !(node is JSONPlaceholder);
        }

        public static implicit operator JSONNode(string value)
        {
            return value == null ? null : new JSONString(value);
        }

        public static implicit operator JSONNode(int value)
        {
            return new JSONNumber(value);
        }

        public static implicit operator JSONNode(float value)
        {
            // The float's shortest text, so that 0.1f prints as 0.1 and reads back as 0.1f.
            return new JSONNumber(double.Parse(value.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
        }

        public static implicit operator JSONNode(bool value)
        {
            return new JSONBool(value);
        }

        public static implicit operator int(JSONNode node)
        {
            return node == null ? 0 : node.AsInt;
        }
    }
}
