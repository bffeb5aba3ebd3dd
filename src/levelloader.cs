/*
 * Runs one gameplay scene. Start hides the driving controls, shows the car saved under
 * SelectedCar, turns on only the level object whose index matches GamesConstant.currentlevel, and
 * places the car at that level's spawn transform. Confirming the dialog through ok holds the gari
 * object's Rigidbody kinematic for a 2.5 second countdown, then restores physics and shows the
 * controls. Pause and resume switch Time.timeScale between 0 and 1 along with the panels and
 * banners. next raises the static level index and the saved UnlockLevel value, then reloads the
 * same scene after five seconds so that Start builds the new level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class levelloader : MonoBehaviour
{
    public GameObject[] levels;
    public GameObject pausepanel;
    public GameObject pause;
    public GameObject gari;
    public GameObject[] CarPostion;
    public GameObject[] cars;
    int selectedcar;
    public GameObject r8, l8, gas, brk, strng, psbtn,gearing;
    public RCC_MobileButtons MB;
    public GameObject counttext;
    public GameObject dlgbox;

    public GameObject tieme;

    /// <summary>
    /// Home sets this to 1 before loading the Loading scene; because it is static, the value
    /// survives the scene change.
    /// </summary>
    public static int r;
    public GameObject loooading;
    public GameObject instrct;
    public static int x = 0;

    void Awake()
    {
        SoundManager.Instance.PlaySound(7);
    }
    void Start()
    {
        // The instructions only appear while tutorialcheck is still 0, which is also its value
        // when the key is missing; playagain and next both set it to 1, so later loads skip them.
        if (PlayerPrefs.GetInt("tutorialcheck") == 0)
        {
            StartCoroutine("instructions");
        }
        
        // Time.timeScale carries over between scene loads, and onpause sets it to 0. Leaving the
        // scene from the pause panel would otherwise start this scene frozen.
        Time.timeScale = 1;
        // Every control stays hidden and the MB button script stays disabled until ok has been
        // pressed and countdownwait finishes.
        dlgbox.SetActive(true);
        r8.SetActive(false);
        l8.SetActive(false);
        gas.SetActive(false);
        brk.SetActive(false);
        strng.SetActive(false);
        psbtn.SetActive(false);
        gearing.SetActive(false);
        MB.enabled = false;
        tieme.SetActive(false);
        for (int i = 0; i < cars.Length; i++)
        {
            // Empty slots in cars are skipped, so the array may have gaps.
            if (cars[i] != null)
            {
                cars[i].SetActive(false);
            }
        }
        // The saved index goes straight into cars. A missing key reads as 0, which shows the first
        // car.
        cars[PlayerPrefs.GetInt("SelectedCar")].SetActive(true);
        

        // Wraps the level index back to the start, for example from totalcapturelevel 22 with
        // currentlevel 22 to 0.
        if (GamesConstant.currentlevel >= GamesConstant.totalcapturelevel)
        {
            GamesConstant.currentlevel = 0;
        }

        SoundManager.Instance.PlayMusic(1);
        // levels and CarPostion are read with the same index, so both arrays must cover every
        // playable level. If currentlevel is past the end of levels, no level is activated and the
        // car stays where it is.
        for (int i = 0; i < levels.Length; i++)
        {
            if (GamesConstant.currentlevel == i)
            {
                levels[GamesConstant.currentlevel].SetActive(true);
                cars[PlayerPrefs.GetInt("SelectedCar")].transform.position = CarPostion[GamesConstant.currentlevel].transform.position;
                cars[PlayerPrefs.GetInt("SelectedCar")].transform.rotation = CarPostion[GamesConstant.currentlevel].transform.rotation;
                
                
                // The engine is already running when the player gets control, so gas works right
                // after the countdown.
                cars[PlayerPrefs.GetInt("SelectedCar")].transform.GetComponent<RCC_CarControllerV3>().engineRunning = true;
            }
            else
            {
                levels[i].SetActive(false);
            }
        }
    }

    public void Home()
    {
        SoundManager.Instance.PlaySound(0);
        // Both banners are removed before the interstitial and the scene change, so they are not
        // left over the next scene.
        AdsScript.RemoveTopLeftBanner();
        AdsScript.RemoveBottomLeftBanner();
        admob.Admob.Instance().showInterstitial();
        r = 1;
        Application.LoadLevel("Loading");
        SoundManager.Instance.PlayMusic(0);
    }
	public void playagain()
    {
        AdsScript.RemoveTopLeftBanner();
        AdsScript.RemoveBottomLeftBanner();
        AdsScript.ShowTopLeftBanner();
        SoundManager.Instance.PlaySound(0);
        // playagain leaves currentlevel unchanged, so reloading GamePlay replays the same level,
        // this time without the instructions.
        PlayerPrefs.SetInt("tutorialcheck", 1);
        SoundManager.Instance.PlaySound(0);
        Application.LoadLevel("GamePlay");
        SoundManager.Instance.PlayMusic(1);
    }
    public void next()
    {
        AdsScript.RemoveTopLeftBanner();
        AdsScript.RemoveBottomLeftBanner();
        admob.Admob.Instance().showInterstitial();
        SoundManager.Instance.PlaySound(0);
        PlayerPrefs.SetInt("tutorialcheck", 1);
        // The index goes up before the switch, so each case handles the level about to be played.
        // For example, finishing index 2 makes currentlevel 3, which writes UnlockLevel 4 and
        // vehicleselection 4.
        GamesConstant.currentlevel++;
        instrct.SetActive(false);
        // The unlock value is read before the switch overwrites it, so the check below can put it
        // back.
        int unlocked = PlayerPrefs.GetInt("UnlockLevel");
        switch (GamesConstant.currentlevel)
        {
            case 0:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 2);
                GamesConstant.vehicleselection = 1;
                break;

            case 1:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 2);
                GamesConstant.vehicleselection = 2;
                break;

            case 2:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 3);
                GamesConstant.vehicleselection = 3;
                break;

            case 3:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 4);
                GamesConstant.vehicleselection = 4;
                break;

            case 4:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 5);
                GamesConstant.vehicleselection = 5;
                break;

            case 5:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 6);
                GamesConstant.vehicleselection = 6;
                break;

            // This case and several others leave vehicleselection as it was.
            case 6:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 7);
                break;

            case 7:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 8);
                break;

            case 8:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 9);
                GamesConstant.vehicleselection = 9;
                break;

            case 9:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 10);
                break;

            case 10:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 11);
                break;

            case 11:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 12);
                GamesConstant.vehicleselection = 12;
                break;

            case 12:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 13);
                GamesConstant.vehicleselection = 13;
                break;
            case 13:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 14);
                break;

            case 14:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 15);
                break;

            case 15:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 16);
                break;

            case 16:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 17);
                break;

            case 17:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 18);
                break;

            case 18:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 19);
                break;

            case 19:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 20);
                break;

            case 20:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 21);
                break;

            case 21:
                AdsScript.ShowCenterBanner();
                loooading.SetActive(true);
                PlayerPrefs.SetInt("UnlockLevel", 22);
                break;
            // For an index above 21 there is no banner and no loading panel, and UnlockLevel is
            // not written, but levelwait still reloads the scene.
            default:
                break;
        }
        // A replayed early level keeps the higher level already unlocked.
        if (PlayerPrefs.GetInt("UnlockLevel") < unlocked)
        {
            PlayerPrefs.SetInt("UnlockLevel", unlocked);
        }

        StartCoroutine("levelwait");
    }
    IEnumerator levelwait()
    {
        // The loading panel and centre banner stay up for five seconds. WaitForSeconds counts
        // scaled time, so this wait would stall while timeScale is 0.
        yield return new WaitForSeconds(5);
        AdsScript.RemoveCenterBanner();
        // Reloading by the active build index runs Start again, and Start reads the new
        // currentlevel.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// Setting timeScale to 0 stops physics and any coroutine that is waiting on WaitForSeconds, so
    /// a countdown that is running is also paused.
    /// </summary>
    public void onpause()
    {
       SoundManager.Instance.PlaySound(0);
       AdsScript.RemoveTopLeftBanner();
       AdsScript.ShowBottomLeftBanner();
       AdsScript.ShowTopLeftBanner();
       AdsScript.ShowAdOnLevelCompleteOrPause();
       Time.timeScale = 0;
       pause.SetActive(false);
       pausepanel.SetActive(true);
       tieme.SetActive(false);
    }
    /// <summary>
    /// Restores normal time and brings back the pause button and timer that onpause hid.
    /// </summary>
    public void onresume()
    {
        SoundManager.Instance.PlaySound(0);
        AdsScript.RemoveTopRightBanner();
        AdsScript.RemoveBottomLeftBanner();
        AdsScript.ShowTopLeftBanner();
        pausepanel.SetActive(false);
        Time.timeScale = 1;
        pause.SetActive(true);
        tieme.SetActive(true);
    }

    public void ok()
    {
        SoundManager.Instance.PlaySound(0);
        SoundManager.Instance.PlaySound(4);
        dlgbox.SetActive(false);
        // A kinematic body ignores forces, so the car cannot move while the countdown text is
        // showing.
        gari.GetComponent<Rigidbody>().isKinematic = true;
        counttext.SetActive(true);
        // The coroutine is started by its name as a string, so renaming countdownwait means
        // changing this string too.
        StartCoroutine("countdownwait");
    }
    IEnumerator countdownwait()
    {
        // This 2.5 second wait should match the length of the countdown text and sound.
        yield return new WaitForSeconds(2.5f);
        // Physics comes back before the controls appear, so the first input already acts on a
        // dynamic body.
        gari.GetComponent<Rigidbody>().isKinematic = false;
        tieme.SetActive(true);
        r8.SetActive(true);
        l8.SetActive(true);
        gas.SetActive(true);
        brk.SetActive(true);
        strng.SetActive(true);
        psbtn.SetActive(true);
        counttext.SetActive(false);
        MB.enabled = true;
        gearing.SetActive(true);
    }
        IEnumerator instructions()
    {
        // The instructions run alongside the opening dialog for four seconds; next also hides them
        // in case they are still showing.
        instrct.SetActive(true);
        yield return new WaitForSeconds(4);
        instrct.SetActive(false);
    }

}
