using UnityEngine;

public class EmitFromAnimatedMesh : MonoBehaviour
{
    ParticleSystem particles;
    SkinnedMeshRenderer _skinnedMeshRenderer;
    Mesh m;

    void Start()
    {
        m = new Mesh();
        _skinnedMeshRenderer = gameObject.GetComponentInParent<SkinnedMeshRenderer>();
        particles = gameObject.GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        // Baking each frame lets particles spawn on the mesh's current animated pose.
        _skinnedMeshRenderer.BakeMesh(m);

        ParticleSystem.ShapeModule a = particles.shape;
        a.mesh = m;
    }
}
