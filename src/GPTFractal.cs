using UnityEngine;
 
/// <summary>
/// Builds a 600-vertex mesh of random points and pulses their distance from the centre over time.
/// </summary>
public class GPTFractal : MonoBehaviour
{
    //Variables to import the mesh and modify it
    private Mesh mesh;
    private Vector3[] vertices;
    // Each point's direction from the centre, kept so that a point that reaches the centre moves
    // out again.
    private Vector3[] directions;

    public float scale = 1.0f;
    public float power = 3.0f;

    //At the start, create and initialize the mesh

    void Start()
    {
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Fractal Sphere";
        vertices = new Vector3[600];
        directions = new Vector3[600];

        int[] triangles = new int[1200];

        float sqrt2 = Mathf.Sqrt(2.0f);

        vertices[0] = new Vector3(0f, 0f, -1.0f);

        vertices[1] = new Vector3(0f, 0f, 1f);

        for (int i = 2; i < 600; i++)
        {
            //Get a random vector, and then a random magnitude, which is scaled by 1/sqrt(2) to be inside the sphere.
            Vector3 randomPoint = Random.onUnitSphere;
            directions[i] = randomPoint;
            // Raising a uniform value to power pushes most points toward the centre; with power 3,
            // a 0.5 draw gives 0.125 before dividing by sqrt 2.
            randomPoint *= Mathf.Pow(Random.value, power) / sqrt2;

            //Set a random position for the vertex
            vertices[i] = randomPoint;
        }

        // Each pass writes four or six indices at position i*2, fanning triangles from vertex 0
        // across neighbouring points.
        for (int i = 0; i < 600; i += 2)
        {
            triangles[i * 2 + 0] = 0;
            triangles[i * 2 + 1] = i + 2;
            triangles[i * 2 + 2] = i + 4;
            triangles[i * 2 + 3] = i + 4;

            Debug.Log(i * 2 + 4);

            if (i * 2 + 4 == 1200)
            {
                break;
            }
            triangles[i * 2 + 4] = i + 2;
            triangles[i * 2 + 5] = i + 3;
        }

        triangles[1198] = 0;
        triangles[1199] = 2;

        triangles[1197] = 599;
        triangles[1196] = 599;
        triangles[1195] = 2;
        triangles[1194] = 3;

        mesh.vertices = vertices;
        Debug.Log(triangles.Length);
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
    }


    void Update()
    {
        for (int i = 2; i < vertices.Length; i++)
        {
            // Radius swings between 0 and 2; feeding the current magnitude back in makes each
            // point's phase drift from frame to frame.
            vertices[i] = directions[i] * (1 + Mathf.Sin(Time.time * scale + vertices[i].magnitude));
        }
        mesh.vertices = vertices;
    }
}
