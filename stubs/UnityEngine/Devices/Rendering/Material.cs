// Stands in for UnityEngine.Material: keeps a colour and a name; nothing is drawn.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
			name = "Default-Material";
		}

		public Material(Material source)
		{
			if (source == null)
				return;
			color = source.color;
			name = source.name;
		}
	}
}
