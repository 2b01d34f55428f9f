/*
 * Fills a popup's texts and image, showing the negative button, instruction and image only when
 * each is given. Either button then acts on the popup's stored name and destroys the popup. The
 * shorter SetPopUpDetails overloads pass null for the parts they lack, so those parts are hidden.
 * Only four names trigger an action, and any other name just closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AdsManager's popup. Its buttons answer according to the popup's name, then close it.
/// </summary>
public class DialogBox : MonoBehaviour
{
    public Text headingText;
    public Text instructionText;
    public Text positiveText;
    public Text negativeText;
    public Image popUpImage;
    public GameObject negativeButton;
    public GameObject instructionObject;
    public GameObject imageObject;

    /// <summary>
    /// Answer switches on this, so a button pressed before any SetPopUpDetails call matches no case
    /// and only closes the popup.
    /// </summary>
    string popUpName;

    /// <summary>
    /// Parts passed as null are hidden.
    /// </summary>
    public void SetPopUpDetails(string name, string heading, string positive, string negative, string instruction, Sprite image = null)
    {
        popUpName = name;
        headingText.text = heading;
        positiveText.text = positive;
        negativeText.text = negative;
        instructionText.text = instruction;
        popUpImage.sprite = image;
        negativeButton.SetActive(negative != null);
        instructionObject.SetActive(instruction != null);
        imageObject.SetActive(image != null);
    }

    public void SetPopUpDetails(string name, string heading, string positive, string instruction, Sprite image)
    {
        // Passing null for negative hides the No button, leaving a single answer.
        SetPopUpDetails(name, heading, positive, null, instruction, image);
    }

    public void SetPopUpDetails(string name, string heading, string positive, Sprite image)
    {
        SetPopUpDetails(name, heading, positive, null, null, image);
    }

    public void OnPositiveClick()
    {
        Answer(true);
    }

    public void OnNegativeClick()
    {
        Answer(false);
    }

    void Answer(bool yes)
    {
        switch (popUpName)
        {
            case "RateUsPopUp":
                if (yes)
                {
                    PlayerPrefs.SetString("RateUsClicked", "true");
                    Application.OpenURL("market://details?id=" + Application.identifier);
                }
                break;
            case "RemoveAdsPopUp":
                if (yes)
                {
                    AdsManager.Instance.PurchaseProduct(Globals.removeAds);
                }
                break;
            case "IPPermission":
                // This popup forwards either answer, while the first two act only on yes.
                AdsManager.Instance.IPPermissionResult(yes);
                break;
            case "AgePopUp":
                // The question is "Are you under 16?", so consent is given only on "No".
                AdsManager.Instance.SetConsent(!yes);
                break;
        }
        // The whole popup is destroyed after any answer, so each popup answers once.
        Destroy(gameObject);
    }
}
