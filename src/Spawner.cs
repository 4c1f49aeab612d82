/*
 * Runs the slot queue and pin launcher for the main game. slot_arr holds three upcoming point
 * values and moveSlot_arr the three slot objects that show them, index-aligned so index 0 is the
 * value the waiting pin carries. InitGame fills the queue and spawns the first pin. Fire releases
 * the waiting pin, shifts the queue through moveSlot and spawns the next pin from the new front
 * value. setBlaster and setJoker rewrite the front value and both visuals, while the button
 * handlers and checkOnlinePinsAndSetHelpers go through a PopupManager looked up on each call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class Spawner : MonoBehaviour
{
    // Game Objects
    GameObject waitingPin;

    /// <summary>
    /// Only used to name pins; it rises by one per spawn and InitGame resets it.
    /// </summary>
    int pin_cnt;

    // Rigidbody
    Rigidbody2D rb;

    // Sprites
    SpriteRenderer sr;

    CreateBall_array cb;
    Controller controller;

    public GameObject pinPrefab;
    /// <summary>
    /// Static, so it is shared by every Spawner and survives InitGame, which does not reset it;
    /// Fire clears it after a launch.
    /// </summary>
    public static bool fireActive = true;

    GameObject Slot0, Slot1, Slot2;

    // for slots management
    public List<int> slot_arr;
    /// <summary>
    /// Kept in the same order as slot_arr, and moveSlot rotates both together so index 0 is always
    /// the front slot.
    /// </summary>
    public List<GameObject> moveSlot_arr;

    // keep track of the claimed value
    int lastClaimedPoint, lastClaimedCnt;

    // buttons
    public Button btn_blaster;
    public Button btn_joker;
    public Button btn_protector;
    public Button btn_fire;

    public Sprite orb_sprite;
    public Sprite joker_sprite;
    public Sprite spear_sprite;

    PopupManager popup;

    /// <summary>
    /// Their children are counted as pins still in play.
    /// </summary>
    GameObject Rotator, Rotator_CW, Rotator_CCW;
    GameObject holder_blaster, holder_protector, holder_joker;

    // Use this for initialization
    void Start()
    {
        Rotator = GameObject.Find("Rotator");
        Rotator_CW = GameObject.Find("Rotator_CW");
        Rotator_CCW = GameObject.Find("Rotator_CCW");

        holder_blaster = GameObject.Find("holder_blaster");
        holder_protector = GameObject.Find("holder_protector");
        holder_joker = GameObject.Find("holder_joker");

        btn_blaster.onClick.AddListener(blaster);
        btn_joker.onClick.AddListener(joker);
        btn_protector.onClick.AddListener(protector);
        btn_fire.onClick.AddListener(Fire);

        // Both components must sit on the object named MainGame, because InitGame uses them at
        // once.
        cb = GameObject.Find("MainGame").GetComponent<CreateBall_array>();
        controller = GameObject.Find("MainGame").GetComponent<Controller>();

        Slot0 = GameObject.Find("Slot0");
        Slot1 = GameObject.Find("Slot1");
        Slot2 = GameObject.Find("Slot2");
        // InitGame runs last because it needs the three slots and both components found above.
        InitGame();
    }
    public void InitGame()
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(
            Firebase.Analytics.FirebaseAnalytics.EventSelectContent,
            "game_start",
            "count"
        );

        controller.Score = 0;
        controller.Sum = 0;
        controller.txt_score.text = "" + 0;
        cb.maxOnScreen = 2;

        pin_cnt = 0;
        lastClaimedPoint = 0;
        lastClaimedCnt = 0;

        Slot0.SetActive(true);
        Slot1.SetActive(true);
        Slot2.SetActive(true);

        // The list is rebuilt from the named slots, so any rotation left by moveSlot is undone and
        // Slot0 is first again.
        moveSlot_arr = new List<GameObject>();
        moveSlot_arr.Add(Slot0);
        moveSlot_arr.Add(Slot1);
        moveSlot_arr.Add(Slot2);

        slot_arr = new List<int>();
        // generateFirstSlot needs moveSlot_arr built, because drawSlots colours it, and SpawnPin
        // needs the queue filled, because it reads slot_arr[0].
        generateFirstSlot();
        SpawnPin();

        // The front slot sits highest at y -1.99, then -3.06 and -4.14; moveSlot tweens to the
        // same three heights.
        moveSlot_arr[0].transform.position =
            new Vector2(0, -1.99f);
        moveSlot_arr[1].transform.position =
            new Vector2(0, -3.06f);
        moveSlot_arr[2].transform.position =
            new Vector2(0, -4.14f);

        // Slots start at scale 0 and pop in one by one, 0.2 s apart from a 1.4 s delay.
        moveSlot_arr[0].transform.localScale = new Vector3(0, 0, 0);
        moveSlot_arr[1].transform.localScale = new Vector3(0, 0, 0);
        moveSlot_arr[2].transform.localScale = new Vector3(0, 0, 0);

        iTween.ScaleTo(moveSlot_arr[0],
                            iTween.Hash(
                                        "scale", new Vector3(1,1,1),
                                        "easeType", "easeOutBack",
                                        "time", 0.6f,
                                        "delay", 1.4f));

        iTween.ScaleTo(moveSlot_arr[1],
            iTween.Hash(
                        "scale", new Vector3(1, 1, 1),
                        "easeType", "easeOutBack",
                        "time", 0.6f,
                        "delay", 1.6f));

        iTween.ScaleTo(moveSlot_arr[2],
            iTween.Hash(
                        "scale", new Vector3(1, 1, 1),
                        "easeType", "easeOutBack",
                        "time", 0.6f,
                        "delay", 1.8f));
    }

    public void blaster()
    {
        popup = FindObjectOfType(typeof(PopupManager)) as PopupManager;
        popup.resetVisiblity();
        popup.showPopup("blaster", "use");
    }

    public void joker()
    {

        popup = FindObjectOfType(typeof(PopupManager)) as PopupManager;
        popup.resetVisiblity();
        popup.showPopup("joker", "use");
    }

    public void protector()
    {
        // Once the stored protector count is 1 or more, the button does nothing.
        if (PlayerPrefs.GetInt("pref_helper_protector", 0) >= 1)
            return;

        popup = FindObjectOfType(typeof(PopupManager)) as PopupManager;
        popup.resetVisiblity();

        // Offers direct use when the protector is active, otherwise the watch option.
        if (HelperManager.protectorActive)
        {
            popup.showPopup("protector", "use");
        }
        else
        {
            popup.showPopup("protector", "watch");
        }
    }

    public void Fire()
    {
        // Ignored while fireActive is false or after game over.
        if (fireActive && controller.gameOver == false)
        {
            if (rb != null)
            {
                // Brings the pin back from x -100, where SpawnPin parked it, and keeps its height.
                waitingPin.transform.position = new Vector3(0,waitingPin.transform.position.y,0);
                rb.simulated = true;
                fireActive = false;

                // The queue shifts before SpawnPin so the new pin takes the next value.
                moveSlot();
 
            }

            SpawnPin();
        }
    }

    private Colors colors = new Colors();

    private void generateFirstSlot()
    {
        for (int i=0;i<3; i++)
        {
            // Three random values from CreateBall_array fill the queue, front first.
            slot_arr.Add(this.cb.RandomBallValue());
        }

        drawSlots();
    }

    public void setBlaster()
    {
        Text txt = moveSlot_arr[0].GetComponentInChildren<Canvas>().transform.GetComponentInChildren<Text>();
        // The value -1 marks a blaster. Its number is hidden by alpha 0, and both the front slot
        // and the waiting pin turn white with the orb sprite.
        slot_arr[0] = -1;

        txt.text = "" + slot_arr[0];

        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 0);

        moveSlot_arr[0].GetComponent<Renderer>().material.color = colors.white;
        moveSlot_arr[0].GetComponent<SpriteRenderer>().sprite = orb_sprite;

        Text Pin_txt = waitingPin.GetComponentInChildren<Canvas>().transform.GetComponentInChildren<Text>();
        Pin_txt.text = "" + slot_arr[0];

        Pin_txt.color = new Color(Pin_txt.color.r, Pin_txt.color.g, Pin_txt.color.b, 0);

        waitingPin.GetComponent<Renderer>().material.color = colors.white;
        waitingPin.GetComponent<SpriteRenderer>().sprite = orb_sprite;


    }

    public void setJoker()
    {
        Text txt = moveSlot_arr[0].GetComponentInChildren<Canvas>().transform.GetComponentInChildren<Text>();
        // Same steps as setBlaster, with -2 and the joker sprite. The next drawSlots restores the
        // spear sprite and the text alpha.
        slot_arr[0] = -2;

        txt.text = "" + slot_arr[0];

        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 0);

        moveSlot_arr[0].GetComponent<Renderer>().material.color = colors.white;
        moveSlot_arr[0].GetComponent<SpriteRenderer>().sprite = joker_sprite;

        Text Pin_txt = waitingPin.GetComponentInChildren<Canvas>().transform.GetComponentInChildren<Text>();
        Pin_txt.text = "" + slot_arr[0];

        Pin_txt.color = new Color(Pin_txt.color.r, Pin_txt.color.g, Pin_txt.color.b, 0);

        waitingPin.GetComponent<Renderer>().material.color = colors.white;
        waitingPin.GetComponent<SpriteRenderer>().sprite = joker_sprite;

    }

    private void drawSlots()
    {
        // Each slot's colour comes from its value through Colors.getColor.
        moveSlot_arr[0].GetComponent<Renderer>().material.color = colors.getColor(slot_arr[0]);
        moveSlot_arr[1].GetComponent<Renderer>().material.color = colors.getColor(slot_arr[1]);
        moveSlot_arr[2].GetComponent<Renderer>().material.color = colors.getColor(slot_arr[2]);

        // Slot0 ~ Slot2
        foreach (Text txt in moveSlot_arr[0].GetComponentsInChildren<Text>())
        {
            // Only the Text named txt_slot_point gets the number.
            if (txt.name == "txt_slot_point")
            {
                txt.text = "" + slot_arr[0];
            }
        }

        foreach (Text txt in moveSlot_arr[1].GetComponentsInChildren<Text>())
        {
            if (txt.name == "txt_slot_point")
            {
                txt.text = "" + slot_arr[1];
            }
        }

        foreach (Text txt in moveSlot_arr[2].GetComponentsInChildren<Text>())
        {
            if (txt.name == "txt_slot_point")
            {
                txt.text = "" + slot_arr[2];
            }
        }


        // Resets every slot to the spear sprite and full text alpha, undoing what setBlaster and
        // setJoker hid.
        for (int i=0; i < 3; i++)
        {
            moveSlot_arr[i].GetComponent<SpriteRenderer>().sprite = spear_sprite;

            Text txt = moveSlot_arr[i].GetComponentInChildren<Canvas>().transform.GetComponentInChildren<Text>();
            txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 1);

        }

    }

    private void moveSlot()
    {
        // Rotates the objects, so [A,B,C] becomes [B,C,A]; values [5,3,7] become [3,7,r] with r
        // new, and A is recycled as the last slot.
        GameObject tmp = moveSlot_arr[0];
        moveSlot_arr.RemoveAt(0);
        moveSlot_arr.Add(tmp);
        slot_arr.RemoveAt(0);
        slot_arr.Add(this.cb.RandomBallValue());

        drawSlots();

        // check match
        if(slot_arr[0] == slot_arr[1] && slot_arr[1] == slot_arr[2])
        {
            // after 50 matches, offer a blaster or a joker at random
            if(this.lastClaimedCnt == 50)
            {
                // The count is checked before the increment, so the first offer comes on the 51st
                // triple match. The reset to 0 plus the increment leaves 1, so later offers come
                // 50 matches apart.
                popup = FindObjectOfType(typeof(PopupManager)) as PopupManager;
                // Random.Range on ints excludes the upper bound, so this is an even choice between
                // 0 and 1.
                if(Random.Range(0,2) == 0)
                {
                    popup.showPopup("claim", "blaster");
                }else
                {
                    popup.showPopup("claim", "joker");
                }
                this.lastClaimedPoint = slot_arr[0];
                this.lastClaimedCnt = 0;
            }
            this.lastClaimedCnt++;
        }

        // The recycled slot jumps below the column to y -5.25 at scale 0, then rises to -4.14
        // while growing.
        moveSlot_arr[2].transform.position = new Vector3(moveSlot_arr[2].transform.position.x, -5.25f, 0);
        moveSlot_arr[2].transform.localScale = new Vector3(0, 0, 0);

        // Durations grow from 0.2 s to 0.4 s down the column, so the top slot settles first.
        iTween.MoveTo(moveSlot_arr[0], iTween.Hash("y", -1.99f , "easeType", "easeInOutExpo", "time", 0.2f));



        iTween.MoveTo(moveSlot_arr[1], iTween.Hash("y", -3.06f, "easeType", "easeInOutExpo", "time", 0.3f));


        iTween.MoveTo(moveSlot_arr[2], iTween.Hash("y", -4.14f, "easeType", "easeInOutExpo", "time", 0.4f));


        iTween.ScaleTo(moveSlot_arr[2], iTween.Hash("scale", new Vector3(1, 1, 1), "easeType", "easeOutBack", "time", 0.6f));
    }

    void SpawnPin()
    {
        // Created at the spawner's own position and rotation, with physics off until Fire.
        GameObject pin = Instantiate(pinPrefab, transform.position, transform.rotation);
        waitingPin = pin;

        rb = pin.GetComponent<Rigidbody2D>();
        rb.simulated = false;

        Text txt = pin.GetComponentInChildren<Canvas>().transform.GetComponentInChildren<Text>();
        // Takes the front value, so slot_arr must already be filled.
        int point = slot_arr[0];

        txt.text = "" + point;
        pin.GetComponent<Renderer>().material.color = colors.getColor(point);

        // Parked at x -100 while it waits, out of the play column.
        pin.transform.position = new Vector3(-100, pin.transform.position.y, 0);

        ParticleSystem p = pin.GetComponentInChildren<ParticleSystem>();
        // Particles stay stopped until the pin is launched.
        p.Stop();

        // Names run Pin_0, Pin_1 and so on.
        pin.name = "Pin_" + pin_cnt;
        pin_cnt += 1;

        foreach (Text child_text in pin.GetComponentsInChildren<Text>())
        {
            if (child_text.name == "txt_point")
            {
                child_text.text = "" + point;
            }
        }

        foreach (SpriteRenderer child_sr in pin.GetComponentsInChildren<SpriteRenderer>())
        {
            if (child_sr.name == "Spear")
            {
                // The Spear child keeps the spear colour but at alpha 0, so it starts invisible.
                child_sr.material.color = new Color(colors.c_spear_point.r, colors.c_spear_point.g, colors.c_spear_point.b, 0f);
            }
        }

    }

    public void checkOnlinePinsAndSetHelpers()
    {
        // when there's no pin left, turn off blaster and protector; joker needs at least two pins.
        int remainPins = this.Rotator.transform.childCount + this.Rotator_CW.transform.childCount + this.Rotator_CCW.transform.childCount;

        popup = FindObjectOfType(typeof(PopupManager)) as PopupManager;
        
        // For example, with one pin left, blaster and protector stay usable and the joker is
        // turned off.
        if (remainPins <= 0)
        {
            popup.btn_blaster_use.interactable = false;
            popup.btn_protector_use.interactable = false;
        }else
        {
            popup.btn_blaster_use.interactable = true;
            popup.btn_protector_use.interactable = true;
        }

        if(remainPins <= 1)
        {
            popup.btn_joker_use.interactable = false;
        }else
        {
            popup.btn_joker_use.interactable = true;
        }

    }
}
