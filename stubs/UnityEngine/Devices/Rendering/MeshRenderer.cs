// Stands in for UnityEngine.MeshRenderer: a renderer with nothing of its own.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
