// Stand-in for Unity's engine (UnityEngine): Renderer, MeshRenderer, SkinnedMeshRenderer (state only).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		// Copied on every write, so a clone made by Instantiate never shares writes with its original.
		Material[] shared = new Material[1];

		// Unity hands each renderer its own copy of the shared material on first access.
		Material Instance(int i)
		{
			Material m = shared[i];
			if (m == null || m.instanceOwner != this)
			{
				Material inst = m != null ? new Material(m) : new Material();
				if (m != null) inst.name = m.name + " (Instance)";
				inst.instanceOwner = this;
				Material[] copy = (Material[])shared.Clone();
				copy[i] = inst;
				shared = copy;
				m = inst;
			}
			return m;
		}

		public Material material
		{
			get { return Instance(0); }
			set { Material[] copy = (Material[])shared.Clone(); copy[0] = value; shared = copy; }   // read back as this renderer's "<name> (Instance)" copy, as in Unity
		}

		public Material sharedMaterial
		{
			get { return shared[0]; }
			set { Material[] copy = (Material[])shared.Clone(); copy[0] = value; shared = copy; }
		}

		public Material[] materials
		{
			get
			{
				Material[] res = new Material[shared.Length];
				for (int i = 0; i < res.Length; i++) res[i] = Instance(i);
				return res;
			}
			set
			{
				shared = value != null && value.Length > 0 ? (Material[])value.Clone() : new Material[1];
				foreach (Material m in shared) if (m != null) m.instanceOwner = this;
			}
		}

		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
