/*
 * Wraps a particle effect built from child ParticleSystems: Init measures how long it runs and
 * records a name and a root transform, and Play starts every system. Unless it loops, Play hides
 * the object and reparents it under that root once the measured time passes. IsDie reports whether
 * it has finished, and destruction tells ZFXManager.
 */
using UnityEngine;

public class ZFxObject : MonoBehaviour
{
    public bool isDie;
    public float duration;

    private ParticleSystem[] comps;
    private string fxName;
    private Transform root;

    public void Init(string name, Transform root)
    {
        float t = 0;
        comps = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < comps.Length; ++i)
        {
            float d;
            // The longest startDelay plus duration wins, e.g. children with 0.2 + 1.0 and 0 + 1.5
            // give 1.5; only the constant delay is read.
            d = comps[i].main.startDelay.constant + comps[i].main.duration;

            if (d > t)
            {
                t = d;
            }
        }
        duration = t;
        fxName = name;
        this.root = root;
    }

    public void Play(bool loop = false)
    {
        gameObject.SetActive(true);

        // Play also works without Init, but duration then stays 0.
        if (comps == null)
        {
            comps = GetComponentsInChildren<ParticleSystem>();
        }
        for (int i = 0; i < comps.Length; ++i)
        {
            comps[i].loop = loop;
            comps[i].Play();
        }

        isDie = false;
        // Looping effects are never hidden here; StopAndDisable has to end them.
        if (!loop)
        {
            this.Delay(duration, () =>
            {
                isDie = true;
                gameObject.SetActive(false);
                transform.SetParent(root);
            });
        }
    }

    // Must call when not using auto destroy
    public void StopAndDisable()
    {
        isDie = true;
        gameObject.SetActive(false);
        transform.SetParent(root);
    }

    private void OnDestroy()
    {
        Singleton<ZFXManager>.Instance.DestroyFX(this);
    }

    public bool IsDie()
    {
        return isDie;
    }

    public string Name()
    {
        return fxName;
    }
}
