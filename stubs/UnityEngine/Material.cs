// Stands in for Unity's Material: shader colours by property name ("_Color" is `color`); no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Replaced, never changed in place, so a copied Material never shares colour changes.
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            colors = source.colors;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            Dictionary<string, Color> copy = new Dictionary<string, Color>(colors);
            copy[name] = value;
            colors = copy;
        }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.clear;
        }
    }
}
