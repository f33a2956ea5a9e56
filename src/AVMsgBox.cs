/*
 * Shows one modal message box at a time through static calls. Show queues a request and displays
 * it at once only while the box is hidden. MouseUp closes the box, raises hide, runs the stored
 * callback with the pressed button's answer and then shows the next request that is waiting. Show
 * uses the instance set in the scene box's Awake, so that Awake has to run first.
 */
using System.Collections.Generic;
using UnityEngine;

// The popup's buttons (named YES, NO and OK) report here. Boxes asked for while one is open wait
// their turn.
public class AVMsgBox : AVButtonHandler
{
    // Raised when a box closes, before its callback runs.
    public static event System.Action hide;

    public tk2dTextMesh titleText;
    public tk2dTextMesh messageText;
    public GameObject box;
    public GameObject yesButton;
    public GameObject noButton;
    public GameObject okButton;

    static AVMsgBox instance;

    class Request
    {
        public string title;
        public string message;
        public AVMsgBoxType type;
        public System.Action<AVMsgBoxResponse> callback;
    }

    Queue<Request> waiting = new Queue<Request>();
    System.Action<AVMsgBoxResponse> callback;

    void Awake()
    {
        instance = this;
        box.SetActive(false);
    }

    public static void Show(string title, string message)
    {
        Show(title, message, AVMsgBoxType.OK, null);
    }

    public static void Show(string title, string message, AVMsgBoxType type, System.Action<AVMsgBoxResponse> callback)
    {
        instance.waiting.Enqueue(new Request { title = title, message = message, type = type, callback = callback });
        if (!instance.box.activeSelf)
            instance.ShowNext();
    }

    void ShowNext()
    {
        Request request = waiting.Dequeue();
        titleText.text = request.title;
        messageText.text = request.message;
        yesButton.SetActive(request.type == AVMsgBoxType.YES_NO);
        noButton.SetActive(request.type == AVMsgBoxType.YES_NO);
        okButton.SetActive(request.type == AVMsgBoxType.OK);
        callback = request.callback;
        box.SetActive(true);
    }

    public override void MouseUp(string buttonName)
    {
        // Clearing callback before done runs lets a Show called inside done set its own callback,
        // which is then not wiped.
        System.Action<AVMsgBoxResponse> done = callback;
        callback = null;
        box.SetActive(false);

        if (hide != null)
            hide();

        if (done != null)
            done(buttonName == "YES" ? AVMsgBoxResponse.YES : buttonName == "NO" ? AVMsgBoxResponse.NO : AVMsgBoxResponse.OK);

        // The callback may have opened a box already.
        if (waiting.Count > 0 && !box.activeSelf)
            ShowNext();
    }
}
