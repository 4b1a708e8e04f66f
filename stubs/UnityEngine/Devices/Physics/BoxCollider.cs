// Stands in for UnityEngine.BoxCollider: a box given by a local centre and size.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// Position plus the centre scaled by the world scale; the size scaled by the absolute
		// world scale.
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 worldCenter = transform.position + Vector3.Scale(center, scale);
				Vector3 worldSize = new Vector3(
					Mathf.Abs(size.x * scale.x),
					Mathf.Abs(size.y * scale.y),
					Mathf.Abs(size.z * scale.z));
				return new Bounds(worldCenter, worldSize);
			}
		}
	}
}
