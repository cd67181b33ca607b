/*
 * Turns a mesh's vertices into individually destructible points. Start builds a kinematic box
 * collider tagged Destructable for every vertex not listed in destroyedVerts, each with a
 * DestructableVertReciever that knows its vertex index and this generator. It then paints listed
 * vertices black and the rest white. VertDestroyed blackens one vertex and spawns the pooled
 * effect at the given point. The selection gizmo draws the same boxes for placement.
 */
using UnityEngine;

public class DestructableVertGenerator : MonoBehaviour
{
    public int[] destroyedVerts;
    public Vector3 boxSize = new Vector3(0.5f,0.5f,0.5f);
    public PoolManager.PoolObject spawnOnDestruction = PoolManager.PoolObject.FxNeonExplosion;

    void OnDrawGizmosSelected()
    {
        Quaternion rot = new Quaternion();
        rot.eulerAngles = gameObject.transform.eulerAngles;

        MeshFilter mf = GetComponent<MeshFilter>();

        for (int i = 0; i < mf.sharedMesh.vertices.Length; i++)
        {
            Vector3 point = new Vector3(mf.sharedMesh.vertices[i].x * transform.localScale.x, mf.sharedMesh.vertices[i].y * transform.localScale.y, mf.sharedMesh.vertices[i].z * transform.localScale.z);
            // Each vertex is scaled component-wise by local scale and then rotated by the object's
            // rotation, ignoring parent scale. For example, vertex (1,0,0) at scale 2 with a 90°
            // yaw lands 2 units along -Z.
            point = rot * point;

            Gizmos.DrawCube(transform.position + point, boxSize);
        }
    }

    void Start()
    {
        Quaternion rot = new Quaternion();
        rot.eulerAngles = gameObject.transform.eulerAngles;

        MeshFilter mf = GetComponent<MeshFilter>();

        for (int i = 0; i < mf.sharedMesh.vertices.Length; i++)
        {
			bool useVert = false;
			foreach(int j in destroyedVerts)
			{
				if(i == j)
					useVert = true;
			}

            if (!useVert)
            {
                Vector3 point = new Vector3(mf.sharedMesh.vertices[i].x * transform.localScale.x, mf.sharedMesh.vertices[i].y * transform.localScale.y, mf.sharedMesh.vertices[i].z * transform.localScale.z);
                point = rot * point;

                // Generated objects are created at the scene root, not parented, so they stay
                // where they are if this object later moves.
                GameObject g = new GameObject();
                g.transform.position = transform.position + point;

                g.AddComponent<BoxCollider>();
                g.GetComponent<BoxCollider>().size = boxSize;

                g.AddComponent<DestructableVertReciever>();

                g.AddComponent<Rigidbody>();
                g.GetComponent<Rigidbody>().isKinematic = true;

                g.tag = "Destructable";
                g.layer = 21;

                g.GetComponent<DestructableVertReciever>().parentVert = i;
                g.GetComponent<DestructableVertReciever>().vertGenerator = this;
            }
        }

        // Writing to sharedMesh changes the shared mesh itself, so every object using that mesh
        // shows the same colours.
        Color[] colors = mf.sharedMesh.colors;

        // The loop runs over the mesh's colour array, so a mesh with no vertex colours gets
        // nothing painted.
        for (int i = 0; i < mf.sharedMesh.colors.Length; i++)
        {
            bool destroyed = false;
            foreach(int j in destroyedVerts)
            {
                if(i == j)
                {
                    colors[i] = Color.black;
                    destroyed = true;
                }
            }
            if (!destroyed)
            {
                colors[i] = Color.white;
            }
        }

        mf.sharedMesh.colors = colors;
    }

    public void VertDestroyed(int vert, Vector3 inPos)
    {
        MeshFilter mf = GetComponent<MeshFilter>();
        Color[] colors = mf.sharedMesh.colors;
        if (colors.Length == 0)
        {
            colors = new Color[mf.sharedMesh.vertexCount];
            for (int i = 0; i < colors.Length; i++)
                colors[i] = Color.white;
        }
        // The colour array is indexed like the vertices, so a receiver's parentVert blackens its
        // own vertex.
        colors[vert] = Color.black;
        mf.sharedMesh.colors = colors;

        PoolManager.main.Spawn(spawnOnDestruction, inPos, Quaternion.identity);
    }
}
