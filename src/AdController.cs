/*
 * Decides when an ad may be shown and shows it through Unity Ads. CheckPlayAd combines a call
 * counter saved in PlayerPrefs with a minimum gap in time. DelayAd starts a countdown that Update
 * runs down to zero, at which point it calls JustPlayAd. Update then counts one more second below
 * zero and finally invokes and drops the stored callback. JustPlayAd resets the counter and the
 * clock, and lowers the counter threshold from four to two for the rest of the session.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdController : MonoBehaviour {
    private const float AD_CLEAR_DELAY = 1.0f;//seconds
    private const string KEY_COUNT = "ad_counter";
    private const float AD_DELAY = 300f;//seconds
    private const int START_MAX_AD_COUNT = 4;
    private const int NEXT_MAX_AD_COUNT = 2;

    private float lastPlayed;
    /// <summary>
    /// A value of -1 means idle: Update only acts while Delay is above -AD_CLEAR_DELAY (-1), so
    /// this default does nothing.
    /// </summary>
    private float _delay = -1;

    private int maxAdCount = START_MAX_AD_COUNT;

    public bool PlayPostponeAd
    {
        get;
        set;
    }

	public bool PostponeAd
	{
		get;
		set;
	}

    public float Delay
    {
        get
        {
            return _delay;
        }
        set
        {
            _delay = value;
        }
    }

    private Execute onAdClear;

	public delegate void Execute();

	void Start ()
    {
        // Setting lastPlayed AD_DELAY seconds into the past lets CheckTime pass on the very first
        // check.
        lastPlayed = Time.time - AD_DELAY;
	}

    void Update()
    {
        if (Delay > 0f)
        {
            Delay -= Time.deltaTime;
            if (Delay <= 0f)
            {
                Delay = 0;
                JustPlayAd();
            }
        }
        else if (Delay > -AD_CLEAR_DELAY)
        {
            // After the ad has been shown, Delay keeps counting from 0 down to -1 second, and only
            // then does ClearState run the callback.
            Delay -= Time.deltaTime;
            if (Delay <= -AD_CLEAR_DELAY)
            {
                ClearState();
            }
        }
    }

	public bool CheckPlayAd()
	{
		// The counter is incremented on every call. CheckTime is only evaluated once the counter
		// has reached its limit.
		return IncCheckCounter() && CheckTime();
	}

    public void DelayAd(float delay, Execute onAdClear)
    {
        Delay = delay;
        this.onAdClear = onAdClear;
    }

    public void JustPlayAd()
    {
        Debug.Log("Playing Add");
        PostponeAd = false;
        PlayPostponeAd = false;
        lastPlayed = Time.time;
        maxAdCount = NEXT_MAX_AD_COUNT;
        PlayerPrefs.SetInt(KEY_COUNT, 0);
        Advertisement.Show();
    }

    private void ClearState()
    {
        if (onAdClear != null)
        {
            onAdClear();
            onAdClear = null;
        }
    }

    private bool IncCheckCounter()
    {
        var counter = PlayerPrefs.GetInt(KEY_COUNT);
        // The counter is capped at maxAdCount, so it stays at that value until JustPlayAd zeroes
        // it. With a limit of 4, successive calls give 1, 2, 3, 4, 4 and so on, and return true
        // from the fourth call on.
        counter++;
        if (counter > maxAdCount)
        {
            counter = maxAdCount;
        }
        PlayerPrefs.SetInt(KEY_COUNT, counter);
        return counter >= maxAdCount;
    }

	public bool CheckTime()
	{
	    // If Time.time is behind lastPlayed, lastPlayed is moved back AD_DELAY seconds from now so
	    // the check passes.
	    if (lastPlayed > Time.time)
	    {
            lastPlayed = Time.time - AD_DELAY;
	    }
		return Time.time - lastPlayed >= AD_DELAY;
	}
}
