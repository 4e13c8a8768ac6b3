/*
 * Runs a review prompt as three modals: the main question, a rating modal after Yes, and a
 * feedback modal after No. Closing through DidPressBack stores the completed-day count under
 * REVIEW_SHOWN_DAY and hides the blur. Rating also stores a rated flag and the app version. Both
 * rate and feedback open an external link and then close through DidPressBack.
 */
using UnityEngine;
using UnityEngine.UI;
using PotionPunch.UI;

public class ReviewFrame : ScalingFrame
{
    public GameObject mainModal;
    public GameObject rateModal;
    public GameObject feedbackModal;

    // Use this for initialization
    void Start()
    {
        // Only the main modal starts visible, whatever state the prefab was saved in.
        mainModal.SetActive(true);
        rateModal.SetActive(false);
        feedbackModal.SetActive(false);
    }

    //Called By Back Button
    public override void DidPressBack()
    {
        base.DidPressBack();

        PPFrameManager.Instance.HideCurrent();
        PPFrameManager.Instance.FrameFromTop(1).Show();

        PlayerData.Instance.SetKeyValue("REVIEW_SHOWN_DAY", Balance.CountDaysCompleted());

        GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
        if (blur != null && blur.GetComponent<BlurShaderPanel>() != null)
        {
            blur.GetComponent<BlurShaderPanel>().HideBlur();
        }
    }

    public void DidPressYes()
    {
        mainModal.SetActive(false);
        rateModal.SetActive(true);
    }

    public void DidPressNo()
    {
        mainModal.SetActive(false);
        feedbackModal.SetActive(true);
    }

    public void DidPressRate()
    {
        Application.OpenURL("market://details?id=com.example.potionpunch");

        PlayerData.Instance.SetKeyValue("GAME_ALREADY_RATED", 1);
        PlayerData.Instance.SetStringValueForKey("LAST_VERSION_RATED", Application.version);
        DidPressBack();

    }

    public void DidPressFeedback()
    {
        string email = "feedback@studio.example";
        string subject = MyEscapeURL("Feedback for Potion Punch");
        string body = MyEscapeURL("");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        DidPressBack();
    }

    string MyEscapeURL(string url)
    {
        // EscapeURL writes spaces as plus signs, and these are replaced with %20. For example,
        // "Feedback for Potion Punch" becomes Feedback%20for%20Potion%20Punch.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
