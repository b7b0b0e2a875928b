using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour
{
   [SerializeField]
   private GameObject FPS;
   
   /// <summary>
   /// L'awake mi permette di avere gestire i parametri delle impostazioni grafiche ad ogni caricamento scena e ad ogni avvio di playerprefs.
   /// NB: i parametri si vanno a toccare nei controller come vsync e fps.
   /// </summary>
    void Awake()
    {
        // Each setting gets a default and is saved only when its key is missing; otherwise the
        // stored value is applied.
        if (!PlayerPrefs.HasKey("luminosity"))
        {
            // The default ambient intensity is 0.55.
            PlayerPrefs.SetFloat("luminosity", 0.55f);
            RenderSettings.ambientIntensity = PlayerPrefs.GetFloat("luminosity");
            PlayerPrefs.Save();
        }
        else
        {
            RenderSettings.ambientIntensity = PlayerPrefs.GetFloat("luminosity");
        }

        if (!PlayerPrefs.HasKey("fullscreen"))
        {
            PlayerPrefs.SetInt("fullscreen", 1);
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
            Screen.fullScreen = true;

            PlayerPrefs.Save();
        }
        else
        {
            // Any value other than 1 means windowed.
            if (PlayerPrefs.GetInt("fullscreen") == 1)
                Screen.fullScreen = true;
            else
                Screen.fullScreen = false;
        }

        if (!PlayerPrefs.HasKey("quality"))
        {
            // The default quality index is 2; a stored index is passed to SetQualityLevel as is.
            PlayerPrefs.SetInt("quality", 2);
            QualitySettings.SetQualityLevel(2);
            PlayerPrefs.Save();
        }
        else
        {
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"));
        }

        if (!PlayerPrefs.HasKey("vsync"))
        {
            PlayerPrefs.SetInt("vsync", 1);
            QualitySettings.vSyncCount = 1;
            PlayerPrefs.Save();
        }
        else
        {
            if (PlayerPrefs.GetInt("vsync") == 1)
                QualitySettings.vSyncCount = 1;
            else
                QualitySettings.vSyncCount = 0;
        }

        if (!PlayerPrefs.HasKey("limit_fps"))
        {
            // On first run only the key is written; targetFrameRate is left untouched until a
            // later Awake.
            PlayerPrefs.SetInt("limit_fps", 0);
            PlayerPrefs.Save();
        }
        else
        {
            // A value of 1 caps at 30 fps, anything else at 240. Unity ignores targetFrameRate
            // while vSyncCount is nonzero on desktop.
            if (PlayerPrefs.GetInt("limit_fps") == 1)
            {
                Application.targetFrameRate = 30;
            }
            else
            {
                Application.targetFrameRate = 240;
            }
        }
    }

    private void Start()
    {
        // fps disattivato
        FPS.SetActive(false);
    }

    void Update()
    {
        // semplice controllo per attivare o meno l'fps on screen
        if (Input.GetKeyDown(KeyCode.F1))
        {
            // F1 toggles the counter, which starts hidden in every scene.
            StartCoroutine("FPSOnScreen");
        }

    }

    private IEnumerator FPSOnScreen()
    {
        // semplicemente setto l'obj presente attivazione e disattivazione. nel caso fosse attivo lo disattiva e viceversa.
        if (FPS.activeSelf)
        {
            FPS.SetActive(false);
            yield return null;
        }
        else
        {
            FPS.SetActive(true);
        }

        yield return null;
    }
}
