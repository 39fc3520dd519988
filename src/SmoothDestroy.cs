/*
 * Once Init starts the coroutine, fades the material's _Color alpha from 1 to 0 over lifeTime
 * seconds, then destroys the owning GameObject; the start colour's own alpha is ignored.
 */
using System.Collections;
using UnityEngine;

public class SmoothDestroy : MonoBehaviour
{
    Material targetMat;
    Color Color;
    float lifeTime;

    public void Init(Material mat, Color startColor, float _lifeTime = 1.5f)
    {
        targetMat = mat;
        Color = startColor;
        lifeTime = _lifeTime;
        StartCoroutine(Routine());
    }

    IEnumerator Routine()
    {
        var t = 0f;
        var col = Color;
        while (t <= 1.0f)
        {
            col.a = Mathf.Clamp01(1.0f - t);
            targetMat.SetColor("_Color", col);
            // Each frame t advances by the share of lifeTime that elapsed, so with the default 1.5
            // seconds at 60 fps the fade lasts about 90 frames.
            t += Time.deltaTime / lifeTime;
            yield return null;
        }

        Destroy(gameObject);
    }
}
