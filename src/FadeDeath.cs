/*
 * Each frame, lowers the alpha of each listed renderer's material and destroys the object once any
 * alpha reaches zero.
 */
using UnityEngine;

public class FadeDeath : MonoBehaviour
{
    public Renderer[] renderers;
    public float lifeTime = 10.0f;


    // Update is called once per frame
    void Update()
    {
        foreach (SkinnedMeshRenderer renderer in renderers)
        {
            Color corpseColour = renderer.material.color;
            // Starting from alpha 1 with lifeTime 10, each second removes 0.1, so the fade lasts
            // ten seconds.
            corpseColour.a -= Time.deltaTime / lifeTime;
            renderer.material.color = corpseColour;
        
            if (corpseColour.a <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
