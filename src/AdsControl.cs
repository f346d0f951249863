/*
 * Decides when to show full-screen ads through GBNHZshow in one of two ways. Each frame, Update
 * can show the "missiontrigger1" ad in free mode once enough real time has passed since the last
 * ad and since the player last took damage. Separately, Start subscribes to the player's
 * Health.Death event, and each death raises a death counter kept in PlayerPrefs; the "lose" ad is
 * shown and the counter cleared when the level has run longer than secondsN or the counter reaches
 * its threshold.
 */
using GBN;
using UnityEngine;
using UnityEngine.UI;

public class AdsControl : MonoBehaviour
{
    public Text timer;

    [Header("Использовать рекламу с условием по последнему урону")]
    [SerializeField]
    private bool useLastDamageAds = true;

    [SerializeField]
    private bool freeModeOnly = true;

    [Header(
        "Использовать рекламу 'Каждый K проигрыш (но, если уровень длится дольше N секунд - показ по окончанию, независимо от этой схемы)'")]
    [SerializeField]
    private bool everyNLose = true;

    [SerializeField]
    private int requiredKLoseCount = 2;

    [SerializeField]
    private float secondsN = 180;

    private int countPauses;

    private int countUpgrades;

    /// <summary>
    /// Set by Awake, or lazily by Instance, which finds an existing component or creates a new
    /// GameObject carrying one.
    /// </summary>
    private static AdsControl _instance;

    private float startUnscaledTime;

    /// <summary>
    /// Static, so the ad cooldown is shared by every AdsControl; each Awake resets it to the
    /// current real time, so no ad comes in the first 180 seconds.
    /// </summary>
    public static float lastFreeModeAds;
    private Health playerHealth;

    /// <summary>
    /// Persisted in PlayerPrefs, so the death count carries over between levels and sessions until
    /// an ad resets it.
    /// </summary>
    private int CountWinLose
    {
        get { return PlayerPrefs.GetInt("countWinLose"); }
        set { PlayerPrefs.SetInt("countWinLose", value); }
    }

    public static AdsControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsControl>();

                if (_instance == null)
                {
                    _instance = new GameObject("AdsControl", typeof (AdsControl)).GetComponent<AdsControl>();
                }
            }

            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            // A second copy disables its own GameObject and leaves the first instance in place.
            gameObject.SetActive(false);
        }

        lastFreeModeAds = Time.realtimeSinceStartup;
    }

    private void Start()
    {
        startUnscaledTime = Time.unscaledTime;

        playerHealth = Player.Instance.GetAbility<Health>();

        if (everyNLose)
        {
            playerHealth.Death += OnPlayerDeath;
        }
    }

    private void OnDestroy()
    {
        if (everyNLose)
        {
            var playerHealth = Player.Instance.GetAbility<Health>();

            if (playerHealth != null)
            {
                playerHealth.Death -= OnPlayerDeath;
            }
        }
    }

    public void Update()
    {
        if (useLastDamageAds && Application.loadedLevel != 0)
        {
            if (freeModeOnly)
            {
                // Outside free mode the flag is cleared for good on this instance, so the check
                // stops running.
                if (MissionManager.Instance == null || MissionManager.Instance.missionMode)
                {
                    // на финишном экране и где нет миссий
                    useLastDamageAds = false;
                    return;
                }
            }

            if (lastFreeModeAds + 180 < Time.realtimeSinceStartup
                && playerHealth.lastDamage + 10 < Time.realtimeSinceStartup)
            {
                lastFreeModeAds = Time.realtimeSinceStartup;
                timer.text += lastFreeModeAds + "\n";
                GBNHZshow.Instance.Show("missiontrigger1");
            }
        }
    }

    private void OnPlayerDeath()
    {
        CountWinLose++;

        // The level time is measured from Start. With requiredKLoseCount = 2, the first death
        // gives count 1 (1+1 > 2 is false), and the second gives count 2 (3 > 2), which shows the
        // ad and resets to 0.
        if (Time.unscaledTime - startUnscaledTime > secondsN || CountWinLose + 1 > requiredKLoseCount)
        {
            GBNHZshow.Instance.Show("lose");
            CountWinLose = 0;
        }
    }
}
