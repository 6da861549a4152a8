/*
 * Drives a loading screen. A caller advances the stages with StageLoaded, which swaps the pair of
 * gear objects for that stage, and MissTick lets it skip up to MAX_TICK_MISS ticks per stage.
 * UpdateRotation spins the gear roots in alternating directions. FadeBackUpdate fades the backdrop
 * towards transparent black and then deactivates the object.
 */
using UnityEngine;

public class AppLoader : MonoBehaviour
{
    public static int MAX_TICK_MISS = 3;

    public GameObject loadingObject;
    public GameObject[] gearsRoot;
    public GameObject[] gears;
    public SpriteRenderer backSprite2;

    private int currentStage;
    private float rotationAngle;
    private float counterAngle;
    private bool loading = true;
    private int tickMiss = MAX_TICK_MISS;
    private float backFadeIv = 1f;


    /// <summary>
    /// Returns true while ticks remain to be skipped. Starting from 3, the first two calls return
    /// true; the third returns false and holds the count at 0 until StageLoaded resets it.
    /// </summary>
    public bool MissTick()
    {
        --tickMiss;
        if (tickMiss > 0)
        {
            return true;
        }
        tickMiss = 0;
        return false;
    }

    public int GetCurrentStage()
    {
        return currentStage;
    }

    public void StageLoaded()
    {
        // gears holds two objects per stage: the one at 2*stage is hidden and the one at 2*stage+1
        // is shown. The bound is taken from gearsRoot, so gears needs twice as many entries as
        // gearsRoot.
        if (currentStage < gearsRoot.Length)
        {
            gears[currentStage * 2].SetActive(false);
            gears[currentStage * 2 + 1].SetActive(true);
        }
        tickMiss = MAX_TICK_MISS;
        currentStage++;
    }

    public bool IsLoading()
    {
        return loading;
    }

    public void SetLoaded()
    {
        loading = false;
    }

    public bool IsFading()
    {
        return backFadeIv > 0f;
    }

    public bool FadeBackUpdate()
    {
        // At 4 units per second, the fade from 1 to 0 takes a quarter of a second.
        backFadeIv -= 4f * Time.deltaTime;
        if (backFadeIv <= 0f)
        {
            gameObject.SetActive(false);
            return false;
        }
        backSprite2.color = Color.Lerp(new Color(0f, 30f / 255f, 35f / 255f), new Color(0f, 0f, 0f, 0f),
            1f - backFadeIv);
        return true;
    }

    public void UpdateRotation()
    {
        rotationAngle += Time.deltaTime * 100f;
        if (rotationAngle > 360f)
        {
            rotationAngle -= 360f;
        }
        if (rotationAngle < 0f)
        {
            rotationAngle += 360f;
        }
        // Even-indexed roots turn the opposite way with a 30 degree offset. Each root is reset to
        // identity before Rotate is applied, so its angle is set absolutely rather than added to
        // the previous one.
        counterAngle = -rotationAngle + 30f;
        for (int i = 0; i < gearsRoot.Length; i++)
        {
            float angle = rotationAngle;
            if (i%2 == 0)
            {
                angle = counterAngle;
                
            }
            gearsRoot[i].transform.localRotation = Quaternion.identity;
            gearsRoot[i].transform.Rotate(Vector3.back, angle, Space.Self);    
        }
    }
}
