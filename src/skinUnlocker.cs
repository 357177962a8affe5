/*
 * Drives one skin button in the skin picker, refreshing it every frame. PROMO unlocks on the
 * promo_skin flag, MONEY on proVersion, and every other skin once the stars read at Start reach
 * skullsNeeded. Locked tiles are shrunk, disabled, covered with the secret material and labelled.
 * Unlocked tiles are enabled; the selected skin is shown at full size and opacity, the rest shrunk
 * and half transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class skinUnlocker : MonoBehaviour {
    /// <summary>
    /// Values double as slot and prefab indices: SkinWidthSizer positions tiles by them, and the
    /// saved skinId picks the prefab in Spawner.
    /// </summary>
    public enum SkinId
    {
        DEFAULT = 0,
        EGYPT = 1,
        BLACK_MUMMY = 2,
        MEDIEVAL = 3,
        MEDIEVAL2 = 4,
        LADY = 5,
        MONEY = 6,
        PROMO = 7,
        AZTEC = 8,
        AZTEC2 = 9
    };

    public SkinId skinId;
    public Material secret;
    public int skullsNeeded;
    private int currentSkinId;
    private Button button;
    private Text buttonTextLocked;
    private int skullCount;
    private Image skinImage;

    // Use this for initialization
    void Start() {
        skinImage = GetComponent<Image>();
        // Read once, so skulls gained while this menu is open unlock nothing until it reloads; the
        // selected skin, by contrast, is re-read every frame.
        skullCount = PlayerPrefs.GetInt("stars");

        currentSkinId = PlayerPrefs.GetInt("skinId");

        button = gameObject.GetComponent<Button>();
        buttonTextLocked = button.GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update() {
        currentSkinId = PlayerPrefs.GetInt("skinId");
        setButtonState();

    }

    private void setButtonState()
    {
        if (skinId == SkinId.PROMO)
        {
            if (PlayerPrefs.GetInt("promo_skin") == 1)
            {
                UnlockSkin();
            }
            else
            {
                LockSkin();
            }
        }
        else if (skinId == SkinId.MONEY)
        {
            if (PlayerPrefs.GetInt("proVersion") == 1)
            {
                UnlockSkin();
            }
            else
            {
                LockSkin();
            }
        }
        else
        {
            if (skullCount < skullsNeeded)
            {
                LockSkin();
            }
            else
            {
                UnlockSkin();
            }
        }
    }

    private void LockSkin()
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.85f, 0.85f, 1);
        button.interactable = false;

        if (skinId == SkinId.PROMO)
        {
            buttonTextLocked.text = "Promo Code";
        }
        else if (skinId == SkinId.MONEY)
        {
            buttonTextLocked.text = "Buy Full Version";
         }
        else if(skinId == SkinId.AZTEC2 || skinId == SkinId.AZTEC || skinId == SkinId.LADY || skinId == SkinId.MEDIEVAL2)
        {
            // These skins show a coming-soon label instead of their skull count.
            buttonTextLocked.text = "Coming soon...";
        }
        else
        {
            buttonTextLocked.text = skullsNeeded.ToString();
        }
                    
        skinImage.material = secret;
        buttonTextLocked.enabled = true;
    }

    private void UnlockSkin()
    {
        button.interactable = true;
        skinImage.material = null;
        buttonTextLocked.enabled = false;
        // Only PROMO, MONEY, AZTEC and AZTEC2 keep the image under the label visible once
        // unlocked.
        if(skinId != SkinId.PROMO && skinId != SkinId.MONEY && skinId != SkinId.AZTEC && skinId != SkinId.AZTEC2)
        {
            buttonTextLocked.GetComponentInChildren<Image>().enabled = false;
        }
                    
        // The enum converts to its integer, so a saved skinId of 3, for example, highlights
        // MEDIEVAL.
        if (currentSkinId == Convert.ToInt32(skinId))
        {
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            skinImage.color = new Color(1, 1, 1, 1);//Alpha!
        }
        else
        {
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.85f, 0.85f, 1);
            skinImage.color = new Color(1, 1, 1, 0.5f);//Alpha!
        }
    }
}
