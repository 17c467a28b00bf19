/*
 * Builds a sizeX by sizeY by sizeZ grid of prefab instances as children in Awake. Each instance is
 * placed distanceBetweenCubes apart around the local origin and kept in a jagged array indexed
 * [x][y][z].
 */
using UnityEngine;

public class CubeDimension : MonoBehaviour
{
    public GameObject prefab;
    GameObject[][][] dimension3D;
    public int sizeX = 10;
    public int sizeY = 10;
    public int sizeZ = 10;
    public float distanceBetweenCubes = 2;

    void Awake()
    {
        // The grid is built as a jagged array: sizeX arrays of sizeY arrays of sizeZ slots.
        dimension3D = new GameObject[sizeX][][];

        for (int i = 0; i < dimension3D.Length; i++)
        {
            dimension3D[i] = new GameObject[sizeY][];
            for (int j = 0; j < dimension3D[i].Length; j++)
            {
                dimension3D[i][j] = new GameObject[sizeZ];
            }
        }

        for (int i = 0; i < dimension3D.Length; i++)
        {
            for (int j = 0; j < dimension3D[i].Length; j++)
            {
                for (int k = 0; k < dimension3D[i][j].Length; k++)
                {
                    GameObject go = Instantiate(prefab);
                    // The parent is set first, so the scale and position that follow are local to
                    // this object.
                    go.transform.parent = transform;
                    go.transform.localScale = Vector3.one;
                    // Each axis starts at minus half its extent. For example, with a size of 10
                    // and a spacing of 2, x runs from -10 at i = 0 to 8 at i = 9.
                    go.transform.localPosition = new Vector3((i * distanceBetweenCubes) - (sizeX * distanceBetweenCubes * 0.5f), (j * distanceBetweenCubes) - (sizeY * distanceBetweenCubes * 0.5f), (k * distanceBetweenCubes) - (sizeZ * distanceBetweenCubes * 0.5f));
                    dimension3D[i][j][k] = go;
                }
            }
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
