// Stand-in for SimpleJSON: a small working JSON tree, parse and print. Not the real library.
// What a missing key or index gives: it reads as empty ("", 0, false, no items) and, when something is
// assigned into it, creates an object (string key) or an array (int index) and puts it into its parent.
namespace SimpleJSON
{
    internal class JSONPlaceholder : JSONNode
    {
        private JSONNode parent;
        private string key;
        private int index;
        private JSONNode created;

        public JSONPlaceholder(JSONNode parent, string key)
        {
            this.parent = parent;
            this.key = key;
        }

        public JSONPlaceholder(JSONNode parent, int index)
        {
            this.parent = parent;
            this.index = index;
        }

        public override JSONNode this[string key]
        {
            get
            {
                if (created != null)
                {
                    return created[key];
                }
                return new JSONPlaceholder(this, key);
            }
            set
            {
                if (created == null)
                {
                    Create(new JSONObject());
                }
                created[key] = value;
            }
        }

        public override JSONNode this[int index]
        {
            get
            {
                if (created != null)
                {
                    return created[index];
                }
                return new JSONPlaceholder(this, index);
            }
            set
            {
                if (created == null)
                {
                    Create(new JSONArray());
                }
                created[index] = value;
            }
        }

        private void Create(JSONNode node)
        {
            created = node;
            if (key != null)
            {
                parent[key] = node;
            }
            else
            {
                parent[index] = node;
            }
        }

        public override string ToString()
        {
            return created != null ? created.ToString() : "null";
        }
    }
}
