// Stand-in for SimpleJSON: a small working JSON tree, parse and print. Not the real library.
// JSONObject: keys in the order they were first set.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONObject : JSONNode
    {
        private Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                if (items.TryGetValue(key, out node))
                {
                    return node;
                }
                return new JSONPlaceholder(this, key);
            }
            set
            {
                // A null or placeholder value leaves the key out, or keeps its old value, in this
                // stub, whereas SimpleJSON stores what is assigned.
                if (IsStorable(value))
                {
                    items[key] = value;
                }
            }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder("{");
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> item in items)
            {
                if (!first)
                {
                    text.Append(',');
                }
                first = false;
                text.Append(JSONString.Quote(item.Key)).Append(':').Append(item.Value.ToString());
            }
            return text.Append('}').ToString();
        }
    }
}
