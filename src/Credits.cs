/*
 * Runs a credits screen: a speech bubble cycles through a list of team entries on a timer, and a
 * wide room can be scrolled sideways by touch drag, by a fling with inertia, or by held move
 * buttons. Update drives both parts each frame. It advances the bubble through ChangeBubble when
 * the timer runs out, and it calls DragRoomControl, which shares velocity, timing and marker flags
 * with MoveRoomButton. The arrays miimoNames, miimoRRSS, miimoBubblePositions and miimoReference
 * are all read with the same current entry index, so each needs an element for every entry shown.
 * The link buttons play a sound and then open a page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    private Vector3 curScreenPoint;
    [SerializeField, Tooltip("Text miimo name")] private Text miimoNameText;
    [SerializeField, Tooltip("Text miimo job")] private Text miimoJobText;
    [SerializeField, Tooltip("Text miimo rrss")] private Text miimoRRSSText;
    [SerializeField, Tooltip("Miimo name list")] private string[] miimoNames;
    [SerializeField, Tooltip("Miimo rrss list")] private string[] miimoRRSS;
    /// <summary>
    /// Read with the current entry index in ChangeBubble and Update, one element per entry, in
    /// parallel with miimoNames.
    /// </summary>
    [SerializeField, Tooltip("Position of each Refenece (sweetsin)")] private RectTransform[] miimoBubblePositions;
    [SerializeField] private RectTransform miimoBubbleTransform;
    [SerializeField] private RectTransform miimoTextTransform;

    [Header("Sweetsin_MiimoRoom")]
    [SerializeField] private GameObject room;
    /// <summary>
    /// Indexed by the same entry as the bubble positions; each element's y scale sets the bubble's
    /// y scale and vertical offset.
    /// </summary>
    [SerializeField] private GameObject[] miimoReference;
    bool enableDragRoom = false;
    Vector3 prevRoomPosition;
    Vector3 roomVelocity;
    bool underInertiaRoom = false;
    float xRoomPosition;
    float roomTime;
    /// <summary>
    /// Seconds a fling lasts after a touch ends; once roomTime reaches this, the motion stops.
    /// </summary>
    float smoothTimeRoom = 0.4f;
    bool autoMovingRoom = false;
    /// <summary>
    /// True while a move button is held; touch dragging is ignored for that time.
    /// </summary>
    bool movingRoomButtonPressed = false;
    Vector3 prevCurPosition;
    bool rightMarkerActive = true, leftMarkerActive = true;
    /// <summary>
    /// Smallest touch delta, in pixels, at which a moving touch repositions the room.
    /// </summary>
    [SerializeField] private float factorNotDragging = 0.3F;
    /// <summary>
    /// Horizontal limits of the room; Awake recomputes them from the camera's orthographic size, so
    /// these starting values only hold until then.
    /// </summary>
    [HideInInspector] public float minRoomPos = -7.14f + 2 * (Scenario.limitX - 4.75f), maxRoomPos = 7.14f - 2 * (Scenario.limitX - 4.75f);
    [SerializeField]
    GameObject LeftMarkerRoom, RightMarkerRoom;
    /// <summary>
    /// Step added to the room's x each frame while a move button is held; it is not scaled by frame
    /// time.
    /// </summary>
    Vector3 autoMoveSpeed = new Vector3(0.3f, 0, 0);
    bool dragging = false;
	Vector3 distanceToTheCenter;
	const float smoothTime = 1F;
    int actualPersonClick = -1;
    /// <summary>
    /// Scales the room and its scroll limits by the camera's orthographic size, so a larger size
    /// gives a larger room and wider limits. ChangeBubble(0) shows the first entry and starts its
    /// display timer.
    /// </summary>
    public void Awake()
    {
        minRoomPos = (-7.14f + 2 * (Scenario.limitX - 4.75f)) / (1.16f / (UnityEngine.Camera.main.orthographicSize / 7.302968f));
        maxRoomPos = (7.14f - 2 * (Scenario.limitX - 4.75f)) / (1.16f / (UnityEngine.Camera.main.orthographicSize / 7.302968f));
        room.transform.localScale = Vector3.one * (UnityEngine.Camera.main.orthographicSize / 8.43274f);
        ChangeBubble(0);
    }
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back is taken only when Interface.instance.BackButton() returns true.
            if (Interface.instance.BackButton())
            {
                Back();
            }
        }

        DragRoomControl();

        // The bubble moves on after timeToChange seconds, and the modulo wraps the last entry to
        // 0; with 8 names, entry 7 goes to 0. ChangeBubble resets timePrevToChange, so a manual
        // change also restarts this wait.
        if(Time.time> timePrevToChange + timeToChange){
            ChangeBubble((actualPerson + 1)% miimoNames.Length);
        }
        // Copied every frame so the bubble follows any change in the reference's height.
        miimoBubbleTransform.localScale = new Vector3(miimoBubbleTransform.localScale.x, miimoReference[actualPerson].transform.localScale.y, miimoBubbleTransform.localScale.z);
      
        // Positions above the origin are multiplied by the reference's y scale and positions below
        // by its inverse. With y scale 0.8, a position y of 100 becomes 80 and -100 becomes -125.
        scaleBubble = miimoBubblePositions[actualPerson].localPosition.y>0?
            miimoReference[actualPerson].transform.localScale.y:
            1  / miimoReference[actualPerson].transform.localScale.y;
        miimoBubbleTransform.localPosition = new Vector3(
            miimoBubblePositions[actualPerson].localPosition.x,
            miimoBubblePositions[actualPerson].localPosition.y * scaleBubble,
            miimoBubblePositions[actualPerson].localPosition.z
            );
    }

    public void Back()
    {
        Interface.instance.CreditsBackToOptions();
    }
    public const string platonicWeb = "http://www.game.example";
    public void Web()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        // The URL is looked up in ServerConfigs by key, with the constant passed as the default.
        Application.OpenURL(ServerConfigs.GetString("platonicWeb", platonicWeb));
    }



    public void NormalTwitter()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        StartCoroutine(OpenTwitterPage());
    }
    public void TwitterNova()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL(ServerConfigs.GetString("twWebMember1", "https://twitter.com/example_member1"));
    }
    public void TwitterRugnor()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL(ServerConfigs.GetString("twWebMember2", "https://twitter.com/example_member2"));
    }
    public void NormalFacebook()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        StartCoroutine(OpenFacebookPage());
    }
    public void LinkCarolina()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL(ServerConfigs.GetString("instWebMember3", "https://www.instagram.com/example_member3/"));
    }
    public void LinkNatalia()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL(ServerConfigs.GetString("artStationWebMember4", "https://www.instagram.com/example_member4/"));
    }
    public void LinkEloy()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL(ServerConfigs.GetString("twWebMember5", "https://twitter.com/example_member5"));
    }
    public void LinkGuille()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL("https://twitter.com/example_member6");
    }
    public void LinkJose()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL("https://twitter.com/example_member7");
    }
    public void LinkAlex()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL("https://twitter.com/example_member8");
    }
    public void LinkJesus()
    {
        MelvovexAudio.WEvent("button_positive", 0, 1, 1);
        Application.OpenURL("https://twitter.com/example_member9");
    }

    bool leftApp;

    /// <summary>
    /// Tries the native app link first and then waits two seconds. If OnApplicationFocus reported
    /// regained focus during the wait, the web fallback is skipped; otherwise the web page opens.
    /// OpenTwitterPage follows the same pattern and shares leftApp.
    /// </summary>
    IEnumerator OpenFacebookPage()
    {
        leftApp = false;
        Application.OpenURL(ServerConfigs.GetString("fbNative", "fb://page/000000000000000"));
        yield return new WaitForSeconds(2);
        if (!leftApp)
        {
            Application.OpenURL(ServerConfigs.GetString("fbWeb", "https://www.facebook.com/000000000000000/"));
        }
        leftApp = false;
    }

    IEnumerator OpenTwitterPage()
    {
        leftApp = false;
        Application.OpenURL(ServerConfigs.GetString("twNative", "twitter:///user?screen_name=ExampleStudio"));
        yield return new WaitForSeconds(2);
        if (!leftApp)
        {
            Application.OpenURL(ServerConfigs.GetString("twWeb", "https://www.twitter.com/ExampleStudio/"));
        }
        leftApp = false;
    }
    /// <summary>
    /// Focus coming back (status true) is taken to mean the app was left and returned to, which
    /// suppresses the web fallback of the link coroutines.
    /// </summary>
    private void OnApplicationFocus(bool status)
    {
        if (status)
        {
            leftApp = true;
        }
    }

    /// <summary>
    /// Handles touch dragging of the room, then applies inertia or button-driven motion, and
    /// finally syncs the edge markers. Touch input is read only when no move button is held. The x
    /// position is clamped to minRoomPos..maxRoomPos: reaching maxRoomPos hides the left marker,
    /// reaching minRoomPos hides the right one, and any point between shows both.
    /// </summary>
    private void DragRoomControl()
    {
        if (!movingRoomButtonPressed)
        {
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                curScreenPoint = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
                prevRoomPosition = curPosition;
                // Keeps the x offset between room and finger, so the room does not jump under the
                // touch point; y is dropped because the room only scrolls sideways.
                distanceToTheCenter = room.transform.position - UnityEngine.Camera.main.ScreenToWorldPoint(curScreenPoint);
                distanceToTheCenter = new Vector3(distanceToTheCenter.x, 0, 0);
                // A new touch cancels any running fling.
                underInertiaRoom = false;
                roomTime = 0;
                roomVelocity = Vector3.zero;
            }

            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                dragging = true;
                prevRoomPosition = curPosition;
                curScreenPoint = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
                curPosition = UnityEngine.Camera.main.ScreenToWorldPoint(curScreenPoint);

                // Fling velocity is the touch's pixel delta times 0.01 world units, so a 30-pixel
                // move gives 0.3 per frame; moves of 2 pixels or less leave no fling.
                if (Mathf.Abs(Input.touches[0].deltaPosition.x) > 2)
                {
                    roomVelocity = new Vector3(Input.touches[0].deltaPosition.x * 0.01f, 0, 0);
                }
                else
                {
                    roomVelocity = Vector3.zero;
                }
                // Jitter at or below factorNotDragging does not move the room, although dragging
                // has already been set.
                if (Input.GetTouch(0).deltaPosition.magnitude > factorNotDragging)
                {
                    xRoomPosition = Mathf.Clamp(curPosition.x + distanceToTheCenter.x, minRoomPos, maxRoomPos);
                    if (xRoomPosition >= maxRoomPos)
                    {
                        leftMarkerActive = false;
                    }
                    else if (xRoomPosition <= minRoomPos)
                    {
                        rightMarkerActive = false;
                    }
                    else
                    {
                        leftMarkerActive = true;
                        rightMarkerActive = true;
                    }

                    room.transform.position = new Vector3(
                    xRoomPosition,
                    room.transform.position.y,
                    room.transform.position.z
                    );
                }
            }
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                underInertiaRoom = true;
            }
        }
        // Moves the room by roomVelocity each frame, whether it is coasting after a touch or
        // driven by a held button.
        if (underInertiaRoom || autoMovingRoom)
        {
            xRoomPosition = room.transform.position.x + roomVelocity.x;
            xRoomPosition = Mathf.Clamp(xRoomPosition, minRoomPos, maxRoomPos);
            room.transform.position = new Vector3(
            xRoomPosition,
            room.transform.position.y,
            room.transform.position.z
            );
            if (underInertiaRoom)
            {
                // roomTime grows every frame, so the velocity shrinks faster over time; once
                // roomTime reaches 1, the Lerp returns zero.
                roomVelocity = Vector3.Lerp(roomVelocity, Vector3.zero, roomTime);
            }
            // Button motion keeps this branch running indefinitely; inertia ends once roomTime
            // passes smoothTimeRoom, which is 0.4 s by default.
            if (roomTime < smoothTimeRoom || autoMovingRoom)
            {
                roomTime += Time.smoothDeltaTime;
                if (xRoomPosition <= minRoomPos || xRoomPosition >= maxRoomPos)
                {
                    roomVelocity = Vector3.zero;
                    // Setting roomTime to 2 pushes it past smoothTimeRoom, so a fling that hits a
                    // limit ends on the next frame. During button motion the velocity stays zero
                    // until the button state changes.
                    roomTime = 2;
                }
                if (xRoomPosition >= maxRoomPos)
                {
                    leftMarkerActive = false;
                }
                else if (xRoomPosition <= minRoomPos)
                {
                    rightMarkerActive = false;
                }
                else
                {
                    leftMarkerActive = true;
                    rightMarkerActive = true;
                }
            }
            else
            {
                // Resets all motion state so the next touch or button press starts from rest.
                underInertiaRoom = false;
                dragging = false;
                autoMovingRoom = false;
                roomVelocity = Vector3.zero;
                roomTime = 0;
            }

        }
        else
        {
            // dragging is cleared only when no motion is running; OpenPageButton relies on this to
            // ignore a tap that ends a drag.
            dragging = false;
        }

        // Only one marker's active state changes per frame; if both differ, the right one follows
        // on the next frame.
        if (leftMarkerActive != LeftMarkerRoom.activeSelf)
        {
            LeftMarkerRoom.SetActive(leftMarkerActive);
        }
        else
        {
            if (rightMarkerActive != RightMarkerRoom.activeSelf)
            {
                RightMarkerRoom.SetActive(rightMarkerActive);
            }
        }
    }
    /// <summary>
    /// A value of 1 moves the room toward positive x by autoMoveSpeed, and 2 moves it toward
    /// negative x. Any value of 0 or less stops it and re-enables touch dragging. Any positive
    /// value cancels running inertia and blocks touch input.
    /// </summary>
    public void MoveRoomButton(int move)
    {
        autoMovingRoom = move > 0 ? true : false;
        underInertiaRoom = false;
        movingRoomButtonPressed = autoMovingRoom;
        if (move == 1)
        {
            roomVelocity = autoMoveSpeed;
        }
        else if (move == 2)
        {
            roomVelocity = -autoMoveSpeed;
        }
        else
        {
            roomVelocity = Vector3.zero;
        }
    }
    public void OpenPageButton()
    {
        // Skipped while dragging, so releasing a drag over the button does not open a link.
        if (!dragging)
        {
            OpenPage(actualPerson);
        }
    }

    int signOrientation = 1;
    [SerializeField]
    private float timeToChange = 5;
    int actualPerson = 0;
    float scaleBubble;
    float timePrevToChange;
    Vector3 bubblePositionStart;
    Slot prechosenSlot;
    Vector3 curPosition;
        /// <summary>
        /// Indexes 0 to 7 each open one entry's link; any other index does nothing, so entries past
        /// 7 have no page.
        /// </summary>
        private void OpenPage(int index)
    {
        switch (index)
        {
            case 0:
                TwitterNova();
                break;
            case 1:
                LinkNatalia();
                break;
            case 2:
                LinkCarolina();
                break;
            case 3:
                TwitterRugnor();
                break;
            case 4:
                LinkGuille();
                break;
            case 5:
                LinkJose();
                break;
            case 6:
                LinkAlex();
                break;
            case 7:
                LinkJesus();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Shows entry _actualPerson and restarts the automatic-change timer. The index must be valid
    /// for miimoNames, miimoRRSS and miimoBubblePositions. Job text is read from the "credits"
    /// localization table at an offset of 2, so entry 0 reads item 2.
    /// </summary>
    public void ChangeBubble(int _actualPerson)
    {
        timePrevToChange = Time.time;
        actualPerson = _actualPerson;
        miimoNameText.text = miimoNames[_actualPerson];
        miimoJobText.text = Localization.GetText("credits", 2 + _actualPerson);
        miimoRRSSText.text = miimoRRSS[_actualPerson];

        miimoBubbleTransform.localPosition = miimoBubblePositions[_actualPerson].localPosition;
        // A local rotation whose quaternion y component has magnitude 1 is a half turn about Y.
        // For such positions the bubble is mirrored with a negative x scale.
        if (Mathf.Abs(miimoBubblePositions[_actualPerson].localRotation.y) == 1)
        {
            signOrientation = -1;
        }
        else
        {

            signOrientation = 1;
        }
        miimoBubbleTransform.localScale = new Vector3(
            signOrientation > 0 ? Mathf.Abs(miimoBubbleTransform.localScale.x) : signOrientation * Mathf.Abs(miimoBubbleTransform.localScale.x),
            miimoBubbleTransform.localScale.y,
            miimoBubbleTransform.localScale.z
        );
        // The text transform gets the same x sign as the bubble; taking Abs first keeps repeated
        // calls from flipping the sign back and forth.
        miimoTextTransform.localScale = new Vector3(
            signOrientation > 0 ? Mathf.Abs(miimoTextTransform.localScale.x) : signOrientation * Mathf.Abs(miimoTextTransform.localScale.x),
            miimoTextTransform.localScale.y,
            miimoTextTransform.localScale.z
        );
    }
    /// <summary>
    /// Button entry point that lets the UI jump to any entry, which also restarts the auto-change
    /// timer.
    /// </summary>
    public void ChangeBubbleButton(int index)
    {
        ChangeBubble(index);
    }
}
