/*
 * Shows a titled message box with one or two buttons and reports the choice through delegates.
 * Configure fills both texts through Localization and enables the button group named in its data.
 * Each button handler starts the exit animation and then invokes the delegate the caller assigned,
 * if any.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class GenericPopup : MonoBehaviour
{
    public enum Type
    {
        OneButton,
        TwoButtons
    };
    public delegate void ButtonPressed();

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text mainText;

    [SerializeField]
    private GameObject oneButtonGroup;

    [SerializeField]
    private GameObject twoButtonGroup;

    public ButtonPressed onOkPressed;
    public ButtonPressed onCancelPressed;

    // Use this for initialization
    private void Start()
    {
        GetComponent<Animation>().Play("popup_enter");
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void Configure(Dictionary<string, string> data)
    {
        // Both "title" and "message" keys must be present, because the Dictionary indexer throws
        // KeyNotFoundException on a missing key.
        title.text = Localization.Loc(data["title"]);
        mainText.text = Localization.Loc(data["message"]);
        Type buttonType = Type.OneButton;
        if (data.ContainsKey("buttons"))
        {
            // The value must exactly match an enum name such as "TwoButtons", because Enum.Parse
            // is case-sensitive here and throws on other text. A missing "buttons" key falls back
            // to OneButton.
            buttonType = (Type)System.Enum.Parse(typeof(Type), data["buttons"]);
        }

        switch (buttonType)
        {
            case Type.OneButton:
                oneButtonGroup.SetActive(true);
                twoButtonGroup.SetActive(false);
                break;

            case Type.TwoButtons:
                twoButtonGroup.SetActive(true);
                oneButtonGroup.SetActive(false);
                break;
        }
    }

    public void OnOkPressed()
    {
        Helpers.Log("OK");
        // Play only starts the clip, so the delegate runs while the exit animation is still
        // playing.
        GetComponent<Animation>().Play("popup_exit");
        if (onOkPressed != null)
        {
            onOkPressed();
        }
    }

    public void OnCancelPressed()
    {
        Helpers.Log("Cancel");
        GetComponent<Animation>().Play("popup_exit");
        if (onCancelPressed != null)
        {
            onCancelPressed();
        }
    }
}
