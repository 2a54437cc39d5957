// Stand-in for SimpleJSON: a small working JSON tree, parse and print. Not the real library.
// JSONArray: setting an index past the end appends.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get
            {
                if (index >= 0 && index < items.Count)
                {
                    return items[index];
                }
                return new JSONPlaceholder(this, index);
            }
            set
            {
                // Null and placeholder values are dropped in this stub, leaving the array
                // unchanged, whereas SimpleJSON stores what is assigned.
                if (!IsStorable(value))
                {
                    return;
                }
                if (index >= 0 && index < items.Count)
                {
                    items[index] = value;
                }
                else
                {
                    items.Add(value);
                }
            }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    text.Append(',');
                }
                text.Append(items[i].ToString());
            }
            return text.Append(']').ToString();
        }
    }
}
