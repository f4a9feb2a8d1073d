/*
 * Waits five seconds after the object starts, then fades its tint alpha from 0.5 toward zero and
 * destroys the object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeExplosionMark : MonoBehaviour
{
    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(5f);
        StartCoroutine(FadeExplosion());
    }

    public virtual IEnumerator FadeExplosion()
    {
        float i = 0.5f;

        while (i > 0)
        {
            this.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, i));
            yield return new WaitForSeconds(0.032f);
            // Steps of 0.02 from 0.5 take about 25 waits of 0.032 s, so the fade lasts roughly 0.8
            // s.
            i -= 0.02f;
        }

        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void DestroyExplosion()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
