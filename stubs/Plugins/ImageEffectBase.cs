// Stand-in for the standard-assets ImageEffectBase: a renderer stand-in that holds the effect's shader and the material made from it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	/// The shader the effect draws with; without one the effect turns itself off in Start.
	public Shader shader;

	private Material m_Material;

	protected virtual void Start()
	{
		if (shader == null) enabled = false;
	}

	protected Material material
	{
		get
		{
			if (m_Material == null) m_Material = new Material(shader);
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material != null)
		{
			Destroy(m_Material);
			m_Material = null;
		}
	}
}
