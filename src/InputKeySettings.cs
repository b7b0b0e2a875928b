/*
 * Keeps a table from action names to keyboard keys, with each key stored as a KeyCode name in
 * PlayerPrefs. Awake writes a default for each of the six actions that has no saved entry.
 * OnEnable then parses every saved name into the dictionary, so Awake has to run first.
 * GetButtonDown and GetKeyNameForButton read that dictionary, and SetButtonForKey changes it and
 * writes the new name back to PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InputKeySettings : MonoBehaviour
{
    Dictionary<string, KeyCode> buttonKeys;

    /// <summary>
    /// Each default is written only when its key is missing, so a key the player rebound earlier
    /// survives a restart.
    /// </summary>
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("Accovacciamento"))
        {
            PlayerPrefs.SetString("Accovacciamento", "LeftControl");
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("Corsa"))
        {
            PlayerPrefs.SetString("Corsa", "LeftShift");
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("Interazione"))
        {
            PlayerPrefs.SetString("Interazione", "E");
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("Inventario"))
        {
            PlayerPrefs.SetString("Inventario", "I");
            PlayerPrefs.Save();
        }
        if (!PlayerPrefs.HasKey("Ispezione"))
        {
            PlayerPrefs.SetString("Ispezione", "Q");
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("Diario"))
        {
            PlayerPrefs.SetString("Diario", "Tab");
            PlayerPrefs.Save();
        }

    }

    private void OnEnable()                                                         //ad ogni nuovo caricamento di scena
    {
        // The dictionary is rebuilt from PlayerPrefs on each enable; a stored string that is not a
        // KeyCode name makes Enum.Parse throw.
        buttonKeys = new Dictionary<string, KeyCode>();                                                                 // INIZIALMENTE
        buttonKeys["Accovacciamento"] = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Accovacciamento"));            //LeftControl
        buttonKeys["Corsa"] = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Corsa"));                               //LeftShift 
        buttonKeys["Interazione"] = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Interazione"));                  //E
        buttonKeys["Inventario"] = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Inventario"));                    //I
        buttonKeys["Ispezione"] = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Ispezione"));                      //Q
        buttonKeys["Diario"] = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Diario"));                           //Tab
    }


    public bool GetButtonDown(string buttonName)
    {
        // An unknown name logs an error and reads as not pressed instead of throwing.
        if (!buttonKeys.ContainsKey(buttonName))
        {
            Debug.LogError("InputManager::GetButtonDown -- No button named: " + buttonName);
            return false;
        }
        // Input.GetKeyDown is true only on the frame the key goes down, not while it is held.
        return Input.GetKeyDown(buttonKeys[buttonName]);
    }
    
    public string[] GetButtonNames()                                                       
    {
        return (buttonKeys.Keys).ToArray<string>();
    }
    
    public string GetKeyNameForButton(string buttonName)
    {
        if (!buttonKeys.ContainsKey(buttonName))
        {
            Debug.LogError("InputManager::GetKeyNameForButton -- No button named: " + buttonName);
            return "N/A";
        }
        return buttonKeys[buttonName].ToString();
    }

    /// <summary>
    /// Returns false and changes nothing for W, A, S, D or Escape, or when another action already
    /// uses the key; for example, giving Corsa the key E while Interazione holds E fails. Rebinding
    /// an action to its own current key succeeds.
    /// </summary>
    public bool SetButtonForKey(string buttonName, KeyCode keyCode)
    {
        if (keyCode.ToString() != "W" && keyCode.ToString() != "A" && keyCode.ToString() != "S" && keyCode.ToString() != "D" && keyCode.ToString() != "Escape")
        {
            foreach (string key in GetButtonNames())
            {
                if (key != buttonName)
                {
                    if (buttonKeys[key].ToString() == keyCode.ToString())
                    {
                        return false;
                    }
                }
            }

            buttonKeys[buttonName] = keyCode;

            // Only names that already have a PlayerPrefs entry are saved, so an action name
            // outside the six stays in the dictionary for this session only.
            if (PlayerPrefs.HasKey(buttonName))
            {
                PlayerPrefs.SetString(buttonName, keyCode.ToString());
                PlayerPrefs.Save();
            }

            return true;
        }
        return false;
    }

}
