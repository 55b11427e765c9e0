using System.Collections;
using UltimateWater;
using UnityEngine;

// Water splash and swim particles of the level: the prefabs by size, one-shot splashes, the looping
// wake of a fighting fish and the odd random splash of a fish near the surface. Particles that
// carry a WaterParticleDisplacement also disturb the water.
public class WaterEffectsManager : MonoBehaviour
{
    public enum SplashSize
    {
        SMALL,
        MEDIUM,
        LARGE
    }

    [Header("Prefabs (SMALL, MEDIUM, LARGE)")]
    public ParticleSystem[] splashParticlePrefabs = new ParticleSystem[3];
    public ParticleSystem[] swimParticlePrefabs = new ParticleSystem[3];
    public ParticleSystem splashWakeLoopPrefab;

    [Header("Settings")]
    public float splashLifetime = 5f;
    public Vector2 randomFishSplashDelay = new Vector2(10f, 30f);

    [HideInInspector]
    public float randomFishSplashTimer = 0f;

    private ParticleSystem splashWakeLoop;

    //---------------------------------------------------------------------------------------------
    public void Initialize()
    {
        // Update only counts this down, so with the default (10, 30) the first random splash is
        // due 10 to 30 seconds after Initialize.
        randomFishSplashTimer = Random.Range(randomFishSplashDelay.x, randomFishSplashDelay.y);
        // A second Initialize keeps the wake it already made instead of stacking another one.
        if (splashWakeLoop == null && splashWakeLoopPrefab != null)
        {
            // As a child of the manager the wake is destroyed with it; it is stopped so it stays
            // silent until SplashWakeLoopeEffect asks for it.
            splashWakeLoop = Instantiate(splashWakeLoopPrefab, transform);
            splashWakeLoop.Stop();
            InitParticleDisplacement(splashWakeLoop);
        }
    }

    void Update()
    {
        // The timer neither fires a splash nor restarts here; it rests at or just below zero until
        // MakeRandomFishSplash or Initialize sets it again.
        if (randomFishSplashTimer > 0f)
        {
            randomFishSplashTimer -= Time.deltaTime;
        }
    }

    //---------------------------------------------------------------------------------------------
    public ParticleSystem GetSplashParticlePrefab(SplashSize size)
    {
        return GetPrefab(splashParticlePrefabs, size);
    }

    public ParticleSystem GetSwimParticlePrefab(SplashSize size)
    {
        return GetPrefab(swimParticlePrefabs, size);
    }

    private ParticleSystem GetPrefab(ParticleSystem[] prefabs, SplashSize size)
    {
        // An array shorter than three in the Inspector gives null for the missing sizes, as does
        // an empty slot; callers skip a null prefab.
        if (prefabs == null || (int)size >= prefabs.Length)
        {
            return null;
        }
        return prefabs[(int)size];
    }

    public void InitParticleDisplacement(ParticleSystem particle)
    {
        // Without the game's water the particle still plays, it just leaves the water surface
        // alone.
        if (particle == null || GameController.Instance == null || GameController.Instance.water == null)
        {
            return;
        }
        WaterParticleDisplacement displacement = particle.GetComponent<WaterParticleDisplacement>();
        if (displacement && displacement._System)
        {
            displacement.Initialize(GameController.Instance.water);
        }
    }

    // A one-shot splash, removed after splashLifetime seconds.
    public void PlaySplashParticle(SplashSize size, Vector3 position, Vector3 eulerAngles, Transform parent)
    {
        ParticleSystem prefab = GetSplashParticlePrefab(size);
        if (prefab == null)
        {
            return;
        }
        ParticleSystem splash = Instantiate(prefab, position, Quaternion.Euler(eulerAngles), parent);
        InitParticleDisplacement(splash);
        splash.Play();
        // The splash goes after splashLifetime whatever its particle duration, so a longer effect
        // is cut off.
        StartCoroutine(DestroyLater(splash.gameObject, splashLifetime));
    }

    private IEnumerator DestroyLater(GameObject target, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The splash may already be gone with its parent, which Unity's null check catches.
        if (target)
        {
            Destroy(target);
        }
    }

    // The wake follows the given position at followSpeed while play is on.
    public void SplashWakeLoopeEffect(bool play, Vector3 position, float followSpeed)
    {
        if (splashWakeLoop == null)
        {
            return;
        }
        if (!play)
        {
            if (splashWakeLoop.isPlaying)
            {
                splashWakeLoop.Stop();
            }
            return;
        }
        if (!splashWakeLoop.isPlaying)
        {
            // The first frame snaps to the target so the wake does not glide in from where it last
            // stopped.
            splashWakeLoop.transform.position = position;
            splashWakeLoop.Play();
        }
        else
        {
            // Moves a share of the remaining gap each frame: followSpeed 5 at 60 fps gives about
            // 0.083; Clamp01 turns a long frame (5 × 0.5 = 2.5) into a jump straight to the
            // target.
            splashWakeLoop.transform.position = Vector3.Lerp(splashWakeLoop.transform.position, position, Mathf.Clamp01(followSpeed * Time.deltaTime));
        }
    }

    // The fish splashes (particles, ripples, sound) and the next random splash waits again.
    public void MakeRandomFishSplash(Fish fish, float distance)
    {
        // The timer restarts even when there is no fish to splash.
        randomFishSplashTimer = Random.Range(randomFishSplashDelay.x, randomFishSplashDelay.y);
        if (fish)
        {
            fish.WaterSplash(true, true, true);
        }
    }
}
