/*
 * Shows end-of-run results by counting up kills, then coins, then waves, on repeating timers. Each
 * stage cancels itself and schedules the next one when it reaches its total. After the last stage
 * the UI pops in. Totals come from InGameProgress, and an ad may be shown first for players who
 * are not ad-free.
 */
using UnityEngine;

public class Counter : MonoBehaviour {

	public UnityEngine.UI.Text killText, coinText, waveText, timeText;
	ZombieShooter shooter;
	int killCount, zomsKilled, coinCount, coinPicked,waveCount,waves;
	AudioSource aud;
	public float timerSpeed = 0.1f;
	float timerAcc = 0;
	public int fallPoint;
	InGameProgress progress;
	public Animator uiAnim;
	public Transform blastPos;
	public AudioClip punch;
	void Start () {
		aud = GetComponent<AudioSource>();
		shooter = GetComponent<ZombieShooter>();
		progress = GameObject.FindGameObjectWithTag("Progress").GetComponent<InGameProgress>();

		// Endless runs hide the wave panel and show the survival time instead.
		if (progress.wasEndless) {
			waveText.transform.parent.gameObject.SetActive(false);
			timeText.transform.parent.gameObject.SetActive(true);
			timeText.text = progress.survTime;
		}

		coinPicked = progress.coinsCollected;
		zomsKilled = progress.zomsKilled;
		waves = progress.wavesSurvived;
		// Ad choice: a long endless run over 80 gets a rewarded video, and fewer than 3 waves gets
		// an interstitial. With CoinDoubler the choice is a coin flip, and otherwise a rewarded
		// video is shown.
		if (!PlayerMaker.maker.IsAdFree)
        {
            if (progress.wasEndless && progress.endlessTime > 80)
            {
				Advertisements.GlobalAds.ShowAvailableRewardedVideo();
            }
            else if (waves < 3)
            {
				Advertisements.GlobalAds.ShowIS();
                
            }
            else if (progress.CoinDoubler)
            {
                if (Random.Range(0,100) < 50)
                {
					Advertisements.GlobalAds.ShowAvailableRewardedVideo();
                } else
                {
					Advertisements.GlobalAds.ShowIS();
                }
            }
            else
            {
				Advertisements.GlobalAds.ShowAvailableRewardedVideo();
            }
        }

		progress.CoinDoubler = false;
		// Big kill counts speed up the ticks. For 180 kills, passed is 100, giving 0.01. The cap
		// below keeps the interval at least timerSpeed − 0.01, which is 0.09 with the default.
		if (zomsKilled >= 80) {
			int passed = zomsKilled - 80;
			timerAcc = ((float)passed/200) * 0.02f;
		}
		if (timerAcc > 0.01f) {
			timerAcc = 0.01f;
		}

		InvokeRepeating("CountZom",1,timerSpeed - timerAcc);
	}

	void CountZom () {
		if (killCount < zomsKilled) {
			// Steps by 2 while at least 2 remain, so the count lands exactly on zomsKilled.
			if (zomsKilled - killCount > 1) {
				killCount += 2;
			} else {
				killCount += 1;
			}
			killText.text = killCount.ToString();
			if (killCount < 250) {
				// Because the count often moves by 2, some multiples of fallPoint are skipped.
				// With fallPoint 5 the counts 2, 4, 6… only trigger at 10, 20 and so on.
				if (killCount % fallPoint == 0) {
					shooter.Shoot();
				}
			}
            aud.Play();
            shooter.shaker = true;
		} else {
			// The coin stage starts its own one-second delay here. Cancelling CountZom right after
			// stops only the kill ticks.
			InvokeRepeating("CountCoin",1,timerSpeed - timerAcc);
			CancelInvoke("CountZom");
            shooter.shaker = false;
        }
    }

	void CountCoin () {
		if (coinCount < coinPicked) {
			// Steps by 3 only while at least 3 remain, so the coin count lands exactly on
			// coinPicked.
			if (coinPicked - coinCount > 2) {
				coinCount += 3;
			} else {
				coinCount += 1;
			}
			coinText.text = coinCount.ToString();
			if (coinCount % fallPoint == 0) {
				shooter.ShootCoin();
			}
            aud.Play();
            shooter.shaker = true;
        } else {
			CancelInvoke("CountCoin");
            shooter.shaker = false;
            InvokeRepeating("CountWave",1,timerSpeed - timerAcc);
        }
    }

	void CountWave () {
		if (waveCount < waves) {
			waveCount += 1;
			waveText.text = waveCount.ToString();
            aud.Play();
            shooter.shaker = true;
        } else {
			CancelInvoke("CountWave");
            shooter.shaker = false;
            // The panel pops in only after all three counters finish.
            UIPopIn();
        }
    }

	void UIPopIn () {
		uiAnim.SetBool("PopIn", true);
	}
}
