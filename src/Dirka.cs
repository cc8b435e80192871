using UnityEngine;

public class Dirka : MonoBehaviour
{
    public GameObject PS;
    private ParticleSystem part;
    private ParticleSystem.Particle[] p; GameObject col = null;
    // Use this for initialization
    void Start()
    {
        part = PS.GetComponent<ParticleSystem>();
        // The buffer follows the live particle count: sized here, and again in Update when it changed.
        p = new ParticleSystem.Particle[part.particleCount];
    }
    void OnParticleCollision(GameObject collider)
    {
        col = collider;

    }

    // Update is called once per frame
    void Update()
    {
        if (col)
        {
            if (p.Length != part.particleCount)
            {
                p = new ParticleSystem.Particle[part.particleCount];
            }
            part.GetParticles(p);
            for (int i = 0; i < p.Length; i++)
            {
                if (Mathf.Abs(Mathf.Abs(PS.transform.TransformPoint(p[i].position).y) - Mathf.Abs(this.gameObject.transform.position.y)) < 0.0001)
                {
                    part.SetParticles(p, p.Length);
                }
            }
        }
        // Reset every frame so particles are processed only in frames that had a collision.
        col = null;
    }
}
