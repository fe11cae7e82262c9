/*
 * Runs a level: it picks the hero spawn, sets lights, weather and audio from saved settings,
 * spawns zombies from child points, and tracks kills, pausing and saved stats. In wave mode,
 * Update spawns a zombie every timeBetweenSpawn seconds until spawnCount reaches waveLength, and
 * then SwitchOff halts spawning. SwitchOn is checked every second and opens the next, longer wave
 * once diedZoms equals waveLength. In endless mode, EndlessZoms spawns on a fixed repeat and Timer
 * shows elapsed time. Other scripts report deaths through KillCounter or RemainCounter and ask for
 * drops through SpawnCoin, SpawnPowerUp and SpawnChest.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour {
    /// <summary>
    /// Filled by GetComponentsInChildren, which also returns this object's own transform first, at
    /// index 0.
    /// </summary>
    private Transform[] points;
    private Transform player;
    public int waveLength=20;
    /// <summary>
    /// Zombies actually spawned. SwitchOff resets it in wave mode, and it is never reset in endless
    /// mode.
    /// </summary>
    private int spawnCount=0;
    public float timeBetweenSpawn=0;
    private float timer;
    [SerializeField]private int difficulty=1;
    /// <summary>
    /// Zombies removed, counted by RemainCounter and reset when a new wave opens.
    /// </summary>
    public int diedZoms;
    private Animator uiAnim;
    private FollowCam fcam;
    private AudioSource aud;
    public int killCount;
    public Text killCountText;
    public Text waveText;
    public Text zomsRemain;
    public Text timerText;
    private PlayerMaker pMaker;
    public Transform[] spawnPos;
    public GameObject techDiff;
    public int collectedCoins;
    public Light mainLight;
    public AudioSource musicPlayer;
    public AudioSource AmbAudio;
    [SerializeField]private AudioClip[] zomDies;
    [SerializeField]private AudioClip blast, waveJingle, thunderClap, click;
    [SerializeField]public Color ambientEve, ambientNight;
    public Light day, evening, thunder;
    public GameObject nightFx;
    public GameObject rainPs, snowPs;
    public bool isPaused;
    public GameObject hudCanvas;
    public GameObject coinChest;
    public GameObject specialWPN_1, specialWPN_2, specialWPN_3;
    public Texture whiteTexture;
    private PlayerScript playerControl;
    public Transform playerRoot;
    private int waveTime=3;
    public WeaponControl weaponCont;
    /// <summary>
    /// True while the current wave is still spawning.
    /// </summary>
    private bool activated=true;
    public int waveNum = 1;
    public bool IsEndless;
    public float endlessDelay = 1;
    public Canvas EnemyWorldCanvas;
    public GameObject enemyHealthBar;
    public Camera[] cams;
    private Camera activeCamera;
    private int camNum; 
    /// <summary>
    /// Caps spawnCount minus diedZoms, the number of zombies alive at once, in both modes.
    /// </summary>
    public int maxEndless=40;
    public string niceTime;
    private int thunderCount;

    void Awake(){
        // Spawns the hero at one of the first three spawnPos entries (integer range 0–2). The
        // chosen position is then copied into spawnPos[0].
        if(GameObject.Find("PlayerMaker")!=null){
            pMaker=GameObject.Find("PlayerMaker").GetComponent<PlayerMaker>();
            int num=UnityEngine.Random.Range(0,3);
            pMaker.SpawnHero(spawnPos[num].position);
            spawnPos[0].position=spawnPos[num].position;
        }
        // Requires objects tagged Player, UI, CamBox and WCanvas to exist when Awake runs.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        playerControl = player.GetComponent<PlayerScript>();
        uiAnim = GameObject.FindGameObjectWithTag("UI").GetComponent<Animator>();
        fcam=GameObject.FindGameObjectWithTag("CamBox").GetComponent<FollowCam>();
        EnemyWorldCanvas=GameObject.FindGameObjectWithTag("WCanvas").GetComponent<Canvas>();
    }

    void Start () {
        activeCamera=Camera.main;
        aud=GetComponent<AudioSource>();
        points=GetComponentsInChildren<Transform>();
        // Replaces any inspector value with 0.3 s.
        timeBetweenSpawn=0.3f;
        if (IsEndless){
            InvokeRepeating("EndlessZoms",0,endlessDelay);
            waveText.gameObject.SetActive(false);
        }
        else{
            // SwitchOn is first checked after 5 s and then every second.
            InvokeRepeating("SwitchOn",5,1);
        }
        zomsRemain.text=waveLength.ToString();
        UpdateSettings();
        Advertisements.GlobalAds.HideBanner();
        Advertisements.GlobalAds.GiftAd_Num=0;
        // Snow depends only on snowPs being assigned, not on the random weather roll.
        if(snowPs!=null) MakeItSnow();
    }

    public void ChangeCam(){
        camNum++;
        // Cycles camNum through 0, 1 and 2. Only the matching camera stays enabled and becomes
        // activeCamera for billboarding.
        if(camNum>2) camNum=0;
        for (int i = 0; i < cams.Length; i++)
        {
            cams[i].enabled=false;
            if(i==camNum){
                cams[i].enabled=true;
                activeCamera=cams[i];
            }
        }
    }
 
    public void ReloadWeapon(){
        weaponCont.Reload();
    }

    public void BlastSound(){
        aud.PlayOneShot(blast);
    }

    public GameObject GetSpecialWPN(int id){
        if(id==1) return specialWPN_1;
        if(id==2) return specialWPN_2;
        if(id==3) return specialWPN_3;
        // Any id other than 1, 2 or 3 returns null.
        return null;
    }

    private void UpdateSettings(){
        InGameProgress inGProg=GameObject.FindGameObjectWithTag("Progress").GetComponent<InGameProgress>();
        if (inGProg.IsShadowOn) 
             mainLight.shadows=LightShadows.Hard;
        else
            mainLight.shadows=LightShadows.None;

        if (inGProg.IsMusicOn){
            musicPlayer.enabled = true;
        }else{
            musicPlayer.enabled = false;
            // AmbAudio is only switched on here when music is off.
            AmbAudio.enabled = true;
        }

        // One roll from 1 to 100 feeds both SetTime and SetWeather, so the two results are linked.
        // A roll of 20 gives night with rain, 30 gives evening with rain, and 50 gives neither.
        int rand=UnityEngine.Random.Range(1,101);
        if(!IsEndless){
            SetTime(rand);
            SetWeather(rand);
        }
    }

    private void MakeEvening(){
        day.enabled=false;
        evening.enabled=true;
        RenderSettings.ambientSkyColor=ambientEve;
    }

    private void MakeNight(){
        day.enabled=false;
        evening.enabled=false;
        RenderSettings.ambientSkyColor=ambientNight;
        nightFx.SetActive(true);
    }

    private void SetWeather(int rand){
        if(rand<33)
            MakeItRain();
    }

    private void SetTime(int rand){
        // Rolls 1–24 give night and 25–34 give evening. Higher rolls leave the day light
        // unchanged.
        if(rand<25)
            MakeNight();
        else if(rand<35)
            MakeEvening();
    }

    private void MakeItRain(){
        rainPs.SetActive(true);
        Vector3 newPos=player.transform.position;
        newPos.y=rainPs.transform.position.y;
        rainPs.transform.position=newPos;
        // Keeps the rain's own height but centres it on the player and parents it there, so it
        // follows the player.
        rainPs.transform.parent=player.transform;
        thunder.gameObject.SetActive(true);
        Lightening();
    }

       private void MakeItSnow(){
        snowPs.SetActive(true);
        Vector3 newPos=player.transform.position;
        newPos.y=snowPs.transform.position.y;
        snowPs.transform.position=newPos;
        snowPs.transform.parent=player.transform;
    }

    /// <summary>
    /// Reschedules itself without end, with each flash lasting 0.1 s. Odd counts wait 6–15 s, and
    /// even counts add a thunder clap and flash again 0.2 s later. The result is a pair of flashes
    /// after each long gap.
    /// </summary>
    private void Lightening(){
        thunder.enabled=true;
        Invoke("ThunderOff",0.1f);
        thunderCount++;
        if(thunderCount%2==0){
            Invoke("Lightening",0.2f);
            aud.PlayOneShot(thunderClap);
        }else
            Invoke("Lightening",UnityEngine.Random.Range(6,16));
    }

    private void ThunderOff(){
        thunder.enabled=false;
    }

    public void Pause(){
        // The isPaused guard makes repeated calls do nothing, for example when Escape is pressed
        // several times.
        if(!isPaused){
            uiAnim.SetTrigger("PauseIn");
            isPaused=true;
            hudCanvas.SetActive(false);
            // A time scale of 0 stops deltaTime-driven updates and scaled-time Invokes until
            // UnPause restores 1.
            Time.timeScale=0;
            fcam.PauseSound(true);
        }
    }

    public void UnPause(){
        if(isPaused){
            uiAnim.SetTrigger("PauseOut");
            isPaused=false;
            hudCanvas.SetActive(true);
            Time.timeScale=1;
            fcam.PauseSound(false);
        }
    }

    void Update () {
        if (!IsEndless) WaveControl();
        TechBeep();
        PauseBackButton();
       if (IsEndless) Timer();
       BillboardUI();
    }

    private void BillboardUI(){
        // Turns the world canvas to face the same way as the active camera, so enemy health bars
        // stay parallel to the screen.
        EnemyWorldCanvas.transform.LookAt(EnemyWorldCanvas.transform.position + activeCamera.transform.rotation * Vector3.forward,
        activeCamera.transform.rotation * Vector3.up);
    }

    private void Timer(){
        float t = Time.timeSinceLevelLoad;
        // For example, 125.7 s gives minutes 2 and seconds 5, shown as "02:05".
        int minutes = Mathf.FloorToInt(t / 60F);
        int seconds = Mathf.FloorToInt(t - minutes * 60);
        niceTime = string.Format("{0:00}:{1:00}", minutes, seconds);
        timerText.text = niceTime;
    }

   private void TechBeep(){
        // Shows techDiff once the player's health is below 1 and playerRoot is more than 18 units
        // from this object, unless it is already active.
        if((playerControl.health<1)&&(Vector3.Distance(playerRoot.position, this.transform.position)>18)&&!techDiff.activeInHierarchy){
             techDiff.SetActive(true);
        }
   }

   private void PauseBackButton(){
       if(Input.GetKeyDown(KeyCode.Escape))
            Pause();
   }

   private void CalculatePosition(){
       Vector3 newPos=player.position;
       newPos.y=transform.position.y;
       transform.position=newPos;
   }

   #region WaveControl
   private void EndlessZoms(){
       SpawnZombie();
   }

   private void WaveControl(){
       if(activated){
            timer+=Time.deltaTime;
           // With the 0.3 s interval set in Start, this spawns about three zombies per second.
           if(timer>(timeBetweenSpawn)){
                timer=0;
                SpawnZombie();
           }
       } 
   }

   private void SpawnZombie(){
        // Starts at 1 so this object's own transform is never used as a spawn point.
        int rand=UnityEngine.Random.Range(1,points.Length);
        GameObject enemy=null;
        // Example: with maxEndless 40, 45 spawned and 10 died, 35 are alive, so spawning is
        // allowed. Waves 9 and above all use Wave9.
        if(spawnCount-diedZoms<maxEndless){
            if(IsEndless){
                enemy=ZombiePlan.zPlan.EndlessWave();
            }else{
                if(waveNum==1) 
                    enemy=ZombiePlan.zPlan.Wave1();
                else if(waveNum==2)
                    enemy=ZombiePlan.zPlan.Wave2();
                else if(waveNum==3) 
                    enemy=ZombiePlan.zPlan.Wave3();
                else if(waveNum==4) 
                    enemy=ZombiePlan.zPlan.Wave4();
                else if(waveNum==5) 
                    enemy=ZombiePlan.zPlan.Wave5();
                else if(waveNum==6) 
                    enemy=ZombiePlan.zPlan.Wave6();
                else if(waveNum==7) 
                    enemy=ZombiePlan.zPlan.Wave7();
                else if(waveNum==8) 
                    enemy=ZombiePlan.zPlan.Wave8();
                else
                    enemy=ZombiePlan.zPlan.Wave9();
            }
        }
        // If ZombiePlan returns null, nothing spawns and spawnCount does not change, so it counts
        // only real spawns.
        if(enemy!=null){
            enemy.transform.position=points[rand].position;
            enemy.SetActive(true);
            spawnCount++;
        }

        // Stops wave spawning exactly when waveLength zombies have spawned.
        if (!IsEndless&&(spawnCount==waveLength))  SwitchOff();
    }
    
    private void SwitchOff(){
        activated=false;
        spawnCount=0;
    }

    private void SwitchOn(){
        // The next wave needs both spawning finished and exactly waveLength deaths.
        if(!activated&&(diedZoms==waveLength)){
            activated=true;
            diedZoms=0;
            // Makes the next wave longer before waveNum and the UI text are updated.
            DifficultyUpgrade();
            aud.Play();
            waveNum++;
            waveText.text="WAVE "+waveNum;
            // Runs after diedZoms is reset and DifficultyUpgrade has raised waveLength, so this shows
            // the full new wave size.
            zomsRemain.text=(waveLength-diedZoms).ToString();
            WaveClearFX();
        }
    }

    private void WaveClearFX(){
        uiAnim.SetTrigger("WaveClear");
        fcam.SlowMO(1);
        aud.PlayOneShot(waveJingle);
        // The player's voice line plays one second after the wave-clear effects.
        Invoke("Speak",1);
    }

    private void Speak(){fcam.PlayerSpeak();}

    #endregion

 
   public void SpawnChest(Vector3 pos){
            // Only takes effect in wave mode on the death that completes a wave, before SwitchOn
            // resets diedZoms. The chest lands at the fixed ground height also used for coins and
            // power-ups.
            if(!IsEndless&&(diedZoms==waveLength)){
                pos.y=-9.127f;
                coinChest.transform.position=pos;
                Invoke("SpawnChestNow",3);
            
            }
   }

   private void SpawnChestNow(){
       coinChest.SetActive(true);
   }

       private void DifficultyUpgrade(){
       // Example: difficulty 1 and waveLength 20 give a next wave of 21 to 25 zombies.
       waveLength+=difficulty+UnityEngine.Random.Range(0,5);
   }

    public void KillCounter(){
        killCount++;
        killCountText.text=killCount.ToString();
        // A kill also counts as a death. RemainCounter called alone counts a death without kill
        // credit.
        RemainCounter();
    }

    public void RemainCounter(){
        diedZoms++;
        if(!IsEndless){
        zomsRemain.text=(waveLength-diedZoms).ToString();
        }
    }

    public void SpawnPowerUp(Vector3 pos){
        // Rolls 1–19 give Xlr8, 20–39 Shield, 40–59 Bomb, 60–84 Health and 85–100 SloMo. Health is
        // never given in endless mode.
        int rand=UnityEngine.Random.Range(1, 101);
        pos.y=-9.127f;
        GameObject power=null;
        if(rand<20){
            power=MyObjectPool.myPool.GetXlr8();
        }else if(rand<40){
            power=MyObjectPool.myPool.GetShield();
        }else if(rand<60){
            power=MyObjectPool.myPool.GetBomb();
        }else if(rand<85){
            if(!IsEndless)
                power=MyObjectPool.myPool.GetHealth();
        }else if(rand<101){
            power=MyObjectPool.myPool.GetSloMo();
        }

        if(power!=null){
            power.transform.position=pos;
            // Requires a CoinScript on the drop, and records the ground position as its iniPos.
            power.GetComponent<CoinScript>().iniPos=pos;
            power.gameObject.SetActive(true);
        }
    }


    public void SpawnCoin(Vector3 pos){
        pos.y=-9.127f;
        // Rolls 1–8 give a normal coin (80%) and 9–10 give a red coin (20%).
        int rand=UnityEngine.Random.Range(1,11);
        Transform coin=null;
        if(rand<=8){
            coin=MyObjectPool.myPool.GetCoin().transform;
        }else{
            coin=MyObjectPool.myPool.GetCoinRed().transform;
        }
        if(coin!=null){
            coin.position=pos;
            coin.GetComponent<CoinScript>().iniPos=pos;
            coin.gameObject.SetActive(true);
        }
    }

    public void RemovePlayer(){
        player.gameObject.SetActive(false);
        // Clears CoinDoubler before the coins are saved.
        GameObject.FindGameObjectWithTag("Progress").GetComponent<InGameProgress>().CoinDoubler=false;
        PlayerMaker.maker.SaveCoins();
    }

    public void SaveStats(){
        // Each stored record defaults to 0 when it has never been saved.
        int maxKills=PlayerPrefs.GetInt("highestKills",0);
        int maxWaves=PlayerPrefs.GetInt("highestWaves",0);
        int totalKills=PlayerPrefs.GetInt("totalKills",0);
        int totalWaves=PlayerPrefs.GetInt("totalWaves",0);
        int tMaxKills=PlayerPrefs.GetInt("highestKills_T",0);
        int checkTime=PlayerPrefs.GetInt("maxTime",0);

        // Endless mode keeps its own kill record and a longest-time record in whole seconds,
        // truncated. Wave mode updates highestKills.
        if(IsEndless){
            if(tMaxKills<killCount){
                PlayerPrefs.SetInt("highestKills_T",killCount);
            }
            float findTime = Time.timeSinceLevelLoad;
            if(checkTime < findTime){
                PlayerPrefs.SetInt("maxTime", (int)findTime);
            }
        }
        else{
            if(maxKills<killCount){
                maxKills=killCount;
                PlayerPrefs.SetInt("highestKills",killCount);
            }
        }

        // The highest wave record is checked in both modes.
        if(maxWaves<waveNum){
            maxKills=waveNum;
            PlayerPrefs.SetInt("highestWaves",waveNum);
        }

        // Each call adds this run's killCount and waveNum onto the stored totals.
        totalKills+=killCount;
        PlayerPrefs.SetInt("totalKills",totalKills);
        totalWaves+=waveNum;
        PlayerPrefs.SetInt("totalWaves",totalWaves);
    }

    public void ClickSound(){
        aud.PlayOneShot(click);
    }
}
