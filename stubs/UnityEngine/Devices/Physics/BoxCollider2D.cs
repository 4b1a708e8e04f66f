// Stands in for UnityEngine.BoxCollider2D: a rectangle given by a local offset and size.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset = Vector2.zero;
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 position = transform.position;
				Vector3 worldCenter = new Vector3(
					position.x + offset.x * scale.x,
					position.y + offset.y * scale.y,
					position.z);
				Vector3 worldSize = new Vector3(
					Mathf.Abs(size.x * scale.x),
					Mathf.Abs(size.y * scale.y),
					0f);
				return new Bounds(worldCenter, worldSize);
			}
		}
	}
}
