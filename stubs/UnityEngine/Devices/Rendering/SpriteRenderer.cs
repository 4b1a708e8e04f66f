// Stands in for UnityEngine.SpriteRenderer: a renderer with its own tint colour.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}
}
