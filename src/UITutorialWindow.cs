/*
 * A single-use tutorial popup. SetUp supplies the text, whether the manual button shows and a
 * callback. Close may turn tutorials off, runs the callback, then destroys the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UITutorialWindow : MonoBehaviour
{
    public Text mainText;
    public Button manualBtn;
    public Toggle disableTutorial;

    private Action CloseCallback;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetUp(string text, bool hasManualBtn, Action closeCallback)
    {
        // This only hides the button; otherwise it stays as the prefab set it.
        if (!hasManualBtn)
        {
            manualBtn.gameObject.SetActive(false);
        }

        mainText.text = text;
        this.CloseCallback = closeCallback;
    }

    public void OpenManual()
    {
        GameManager.instance.uiHandler.uiMenu.OpenMenu();
        GameManager.instance.uiHandler.uiMenu.OpenHelp();
    }

    public void Close()
    {
        // The toggle is read only on close, and tutorials are disabled before the callback runs.
        if (disableTutorial.isOn)
        {
            TutorialManager.SetTutorialEnabled(false);
        }

        if (this.CloseCallback != null)
        {
            this.CloseCallback();
        }
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

}
