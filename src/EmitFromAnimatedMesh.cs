/*
 * Each LateUpdate bakes the parent's skinned mesh in its current pose into one reused Mesh. That
 * mesh then becomes the particle system's shape, so particles emit from the animated surface.
 */
using UnityEngine;

public class EmitFromAnimatedMesh : MonoBehaviour
{
    ParticleSystem particles;
    SkinnedMeshRenderer _skinnedMeshRenderer;
    Mesh bakedMesh;

    void Start()
    {
        bakedMesh = new Mesh();
        _skinnedMeshRenderer = gameObject.GetComponentInParent<SkinnedMeshRenderer>();
        particles = gameObject.GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        _skinnedMeshRenderer.BakeMesh(bakedMesh);

        ParticleSystem.ShapeModule shape = particles.shape;
        // The module is a handle to the system's settings, so assigning through the local copy
        // changes the particle system itself.
        shape.mesh = bakedMesh;
    }
}
