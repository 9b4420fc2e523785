using UnityEngine;

/// <summary>
/// The camera's shockwave effect. Each explosion grows a ring from its centre frame by frame; the
/// centre and radius go to the effect's material as "_Wave" (x, y, radius).
/// </summary>
public class WaveExploPostProcessing : MonoBehaviour
{
    private static WaveExploPostProcessing instance;
    public Material waveMaterial;
    public float waveSpeed = 10f;
    public float maxRadius = 5f;
    private Vector3 center;
    private float radius;
    private bool spreading;

    private void Awake()
    {
        instance = this;
    }

    public static WaveExploPostProcessing Get()
    {
        return instance;
    }

    public void Explode(Vector3 position)
    {
        center = position;
        radius = 0;
        spreading = true;
    }

    private void Update()
    {
        if (spreading)
        {
            radius += waveSpeed * Time.deltaTime;
            spreading = radius < maxRadius;
            waveMaterial.SetColor("_Wave", new Color(center.x, center.y, radius, 1));
        }
    }
}
