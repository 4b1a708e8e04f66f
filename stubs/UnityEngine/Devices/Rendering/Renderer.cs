// Stands in for UnityEngine.Renderer: nothing is drawn; it keeps its enabled flag and its
// material. Reading `material` gives this renderer its own copy of the shared one, as the
// engine does.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_Material;
		// True when m_Material is this renderer's own copy.
		bool m_OwnsMaterial;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Material; }
			set
			{
				m_Material = value;
				m_OwnsMaterial = false;
			}
		}

		public Material material
		{
			get
			{
				if (!m_OwnsMaterial)
				{
					Material copy = m_Material != null ? new Material(m_Material) : new Material();
					copy.name = copy.name + " (Instance)";
					m_Material = copy;
					m_OwnsMaterial = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_OwnsMaterial = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return m_Material != null ? new[] { m_Material } : new Material[0]; }
			set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] materials
		{
			get { return new[] { material }; }
			set { material = value != null && value.Length > 0 ? value[0] : null; }
		}

		// A clone starts with the original's material as its shared one and makes its own copy when
		// it is first read.
		internal override void OnStandInCreated()
		{
			m_OwnsMaterial = false;
		}
	}
}
