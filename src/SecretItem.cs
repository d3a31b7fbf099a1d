/*
 * Drives one special-item button, chosen by the GameObject's name: "bomb", "plane", "atk", "dif"
 * or "heal". Start loads the use limit maxCount from the data row whose id matches the saved stock
 * id, and count records uses so the label shows maxCount minus count. Each frame Update clamps
 * count and calls the matching set*Button method. That method enables or disables the UIButton,
 * swaps sprites and moves it between local y 760 when usable and 450 otherwise, while tutorial
 * steps override these rules. The click* methods check play state and tutorial step, then run the
 * effect; atk and dif also start a timed countdown.
 */
using System.Collections;
using UnityEngine;

public class SecretItem : MonoBehaviour
{
    /// <summary>
    /// Scene managers found once in Start. gmanager is read every frame by Update, tManager only
    /// while gmanager.isTutorial is true, and oManager when an effect shows its operator message,
    /// so each must exist in the scene by then.
    /// </summary>
    private GameSceneManager gmanager;
    private TutorialManager tManager;
    private OperatingManager oManager;
    /// <summary>
    /// Use limit for this item, copied from the data table in setWeaponCount; if no row matches the
    /// saved stock id, or the name is none of the five, it keeps its serialized value.
    /// </summary>
    public int maxCount;
    /// <summary>
    /// Uses so far; the count label shows maxCount - count. Effects raise it, disarming a bomb
    /// lowers it, and Update clamps it down to maxCount at the start of each frame.
    /// </summary>
    public int count;
    /// <summary>
    /// One-shot latch so the disable work in the set*Button methods runs once per transition; in
    /// setAtkButton and setDifButton it also marks that the effect display has been set up.
    /// </summary>
    private bool isDisabled;
    /// <summary>
    /// True while the attack or defense effect is counting down; set by runAtkButton or
    /// runDifButton and cleared by setAtkButton or setDifButton once effectCount goes below zero.
    /// </summary>
    public bool isAtkUp;
    public bool isDifUp;
    /// <summary>
    /// Full duration of the running effect and the time left; effectCount falls by Time.deltaTime
    /// each frame, and effectCount / effectMaxCount drives the gauge fill and the rotating hand.
    /// </summary>
    private float effectMaxCount;
    private float effectCount;
    /// <summary>
    /// Local mirror of gmanager.bombFlg, true only while this button has armed the bomb;
    /// setBombButton uses it to keep the button enabled for cancelling even when every use is
    /// spent.
    /// </summary>
    private bool bombFlag;
    /// <summary>
    /// Child sprite named "Guage" whose fillAmount shows the fraction of effect time left.
    /// </summary>
    private UISprite guage;
    public GameObject fingerPrefab;
    public GameObject tapPrefab;
    /// <summary>
    /// Live hint instances created by showFinger and showTap; only the latest of each is held, and
    /// deleteFinger and deleteTap destroy that one.
    /// </summary>
    public GameObject finger;
    public GameObject tap;
    /// <summary>
    /// Extra sprite shown only while the button is usable and hidden whenever the button moves down
    /// to y 450.
    /// </summary>
    public GameObject labelSprite;

    private void Start()
    {
        this.gmanager = Object.FindObjectOfType<GameSceneManager>();
        this.tManager = Object.FindObjectOfType<TutorialManager>();
        this.oManager = Object.FindObjectOfType<OperatingManager>();
        // Loads maxCount and zeroes count before this object's first Update, so the first label
        // already shows the full number of remaining uses.
        this.setWeaponCount();
        this.guage = this.transform.FindChild("Guage").GetComponent<UISprite>();
        this.guage.fillAmount = 0f;
    }

    /// <summary>
    /// Spawns the finger hint as a child of this button and keeps it in finger for deleteFinger.
    /// posX and posY are set before setTweenInNGUI is called so the tween sees them; showTap does
    /// the same with posY 450 instead of 650.
    /// </summary>
    public void showFinger()
    {
        this.finger = (GameObject)Object.Instantiate(this.fingerPrefab, new Vector3(450f, 450f, 0f), Quaternion.identity);
        this.finger.name = this.fingerPrefab.name;
        this.finger.transform.parent = this.transform;
        // Reparenting keeps the world scale, so the local scale is forced back to 1 under the new
        // parent.
        this.finger.transform.localScale = new Vector3(1f, 1f, 1f);
        Finger finger = this.finger.GetComponent<Finger>();
        finger.posX = 450f;
        finger.posY = 650f;
        finger.setTweenInNGUI();
    }

    public void deleteFinger()
    {
        Object.Destroy(this.finger);
    }

    public void showTap()
    {
        this.tap = (GameObject)Object.Instantiate(this.tapPrefab, new Vector3(450f, 450f, 0f), Quaternion.identity);
        this.tap.name = this.fingerPrefab.name;
        this.tap.transform.parent = this.transform;
        this.tap.transform.localScale = new Vector3(1f, 1f, 1f);
        Finger finger = this.tap.GetComponent<Finger>();
        finger.posX = 450f;
        finger.posY = 450f;
        finger.setTweenInNGUI();
    }

    public void deleteTap()
    {
        Object.Destroy(this.tap);
    }

    /// <summary>
    /// Finds this item's use limit. The GameObject name picks which saved stock id and which table
    /// are used; the loop scans every row without breaking, so if several rows share the id the
    /// last one wins, and if none does maxCount is left unchanged.
    /// </summary>
    private void setWeaponCount()
    {
        this.count = 0;
        if (base.name == "bomb")
        {
            int stockSecretWeaponBomb = GameDataManager.saveData.stockSecretWeaponBomb;
            foreach (SwBombData swBombData in GameDataManager.swBombTable)
            {
                if (swBombData.id == stockSecretWeaponBomb)
                {
                    this.maxCount = swBombData.useCount;
                }
            }
        }
        else if (base.name == "plane")
        {
            int stockSecretWeaponPlane = GameDataManager.saveData.stockSecretWeaponPlane;
            foreach (SwPlaneData swPlaneData in GameDataManager.swPlaneTable)
            {
                if (swPlaneData.id == stockSecretWeaponPlane)
                {
                    this.maxCount = swPlaneData.useCount;
                }
            }
        }
        else if (base.name == "atk")
        {
            int stockSecretWeaponAtk = GameDataManager.saveData.stockSecretWeaponAtk;
            foreach (SwAtkUpData swAtkUpData in GameDataManager.swAtkTable)
            {
                if (swAtkUpData.id == stockSecretWeaponAtk)
                {
                    this.maxCount = swAtkUpData.useCount;
                }
            }
        }
        else if (base.name == "dif")
        {
            int stockSecretWeaponDif = GameDataManager.saveData.stockSecretWeaponDif;
            foreach (SwDifUpData swDifUpData in GameDataManager.swDifTable)
            {
                if (swDifUpData.id == stockSecretWeaponDif)
                {
                    this.maxCount = swDifUpData.useCount;
                }
            }
        }
        else if (base.name == "heal")
        {
            int stockSecretWeaponHeal = GameDataManager.saveData.stockSecretWeaponHeal;
            foreach (SwHealData swHealData in GameDataManager.swHealTable)
            {
                if (swHealData.id == stockSecretWeaponHeal)
                {
                    this.maxCount = swHealData.useCount;
                }
            }
        }
    }

    private void Update()
    {
        // Clamp first so the set*Button methods never see count above maxCount; for example
        // maxCount 3 and count 4 becomes 3, showing 0 left.
        if (this.count > this.maxCount)
        {
            this.count = this.maxCount;
        }
        if (base.name == "bomb")
        {
            this.setBombButton();
            // A bomb left armed while the game is paused (timeScale 0) is disarmed through
            // cancelBomb, which also gives the use back; since that clears gmanager.bombFlg, the
            // condition fails on later paused frames unless the bomb is armed again.
            if (Time.timeScale == 0f && this.gmanager.bombFlg)
            {
                this.cancelBomb();
            }
        }
        else if (base.name == "plane")
        {
            this.setPlaneButton();
        }
        else if (base.name == "atk")
        {
            this.setAtkButton();
        }
        else if (base.name == "dif")
        {
            this.setDifButton();
        }
        else if (base.name == "heal")
        {
            this.setHealButton();
        }
    }

    /// <summary>
    /// Refreshes the bomb button each frame, looking up the child labels "count/Count" and
    /// "effctLabel" on every call. Transitions are detected from uibutton.enabled, so the sprite,
    /// position and labelSprite changes run only when the state flips.
    /// </summary>
    public void setBombButton()
    {
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        UILabel countLabel = this.transform.FindChild("count").FindChild("Count").GetComponent<UILabel>();
        UILabel effectLabel = this.transform.FindChild("effctLabel").GetComponent<UILabel>();
        effectLabel.text = string.Empty;
        // Remaining uses, e.g. maxCount 3 and count 1 shows "2".
        countLabel.text = string.Empty + (this.maxCount - this.count);
        if (this.gmanager.isTutorial)
        {
            // In the tutorial the button is usable only while currentTxtNum is 4, or while
            // tutoTxtNum is 6 and buttonTapFlg is still 0; clickBomb sets buttonTapFlg to 1, which
            // disables it here again.
            if (this.tManager.currentTxtNum != 4 && (this.tManager.tutoTxtNum != 6 || this.tManager.buttonTapFlg != 0))
            {
                if (uibutton.enabled)
                {
                    uibutton.SetState(UIButtonColor.State.Disabled, true);
                    uibutton.enabled = false;
                    uibutton.normalSprite = "secret_weapon_bomb_b";
                    effectLabel.text = string.Empty;
                    this.labelSprite.SetActive(false);
                    base.transform.localPosition = new Vector3(0f, 450f, 0f);
                }
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                uibutton.normalSprite = "secret_weapon_bomb";
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
                return;
            }
        }
        else
        {
            // Outside the tutorial the button is disabled once all uses are spent, but not while a
            // bomb is armed. Arming takes a use, possibly the last one, and the button must stay
            // tappable so runBomb can disarm it.
            if (this.count >= this.maxCount && this.bombFlag == false)
            {
                if (this.isDisabled == false)
                {
                    this.isDisabled = true;
                    uibutton.disabledSprite = "secret_weapon_bomb_b";
                    uibutton.SetState(UIButtonColor.State.Disabled, true);
                    uibutton.enabled = false;
                    this.labelSprite.SetActive(false);
                    base.transform.localPosition = new Vector3(0f, 450f, 0f);
                }
                uibutton.SetState(UIButtonColor.State.Disabled, true);
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
            }
            if (this.bombFlag)
            {
                // gmanager.bombFlg was cleared without going through this button, so the local
                // flag and the armed sprite are reset to match.
                if (this.gmanager.bombFlg == false)
                {
                    this.bombFlag = false;
                    uibutton.normalSprite = "secret_weapon_bomb";
                }
                return;
            }
        }
    }

    /// <summary>
    /// Same layout as setBombButton for the heal item. The tutorial allows it while currentTxtNum
    /// is 4 or 8. Outside the tutorial the isDisabled latch, not uibutton.enabled, decides when to
    /// disable and when to restore, and the restore branch runs once count is back below maxCount.
    /// </summary>
    public void setHealButton()
    {
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        UILabel countLabel = this.transform.FindChild("count").FindChild("Count").GetComponent<UILabel>();
        UILabel effectLabel = this.transform.FindChild("effctLabel").GetComponent<UILabel>();
        effectLabel.text = string.Empty;
        countLabel.text = string.Empty + (this.maxCount - this.count);
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.currentTxtNum != 4 && this.tManager.currentTxtNum != 8)
            {
                if (uibutton.enabled)
                {
                    uibutton.SetState(UIButtonColor.State.Disabled, true);
                    uibutton.enabled = false;
                    uibutton.normalSprite = "secret_weapon_heal_b";
                    uibutton.disabledSprite = "secret_weapon_heal_b";
                    effectLabel.text = string.Empty;
                    this.labelSprite.SetActive(false);
                    base.transform.localPosition = new Vector3(0f, 450f, 0f);
                }
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                uibutton.normalSprite = "secret_weapon_heal";
                uibutton.pressedSprite = "secret_weapon_heal_a";
                uibutton.disabledSprite = "secret_weapon_heal_b";
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
                return;
            }
        }
        else
        {
            if (this.count >= this.maxCount)
            {
                if (this.isDisabled == false)
                {
                    this.isDisabled = true;
                    uibutton.disabledSprite = "secret_weapon_heal_b";
                    this.labelSprite.SetActive(false);
                    base.transform.localPosition = new Vector3(0f, 450f, 0f);
                    uibutton.enabled = false;
                }
                uibutton.SetState(UIButtonColor.State.Disabled, true);
                return;
            }
            if (this.isDisabled)
            {
                this.isDisabled = false;
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
            }
        }
    }

    /// <summary>
    /// Refreshes the attack-up button. While the effect runs it shows a countdown, keeps the button
    /// hidden at y 450 and returns before the count and tutorial logic; the remaining branches
    /// follow setPlaneButton, except that the tutorial text number is 9.
    /// </summary>
    public void setAtkButton()
    {
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        UILabel countLabel = this.transform.FindChild("count").FindChild("Count").GetComponent<UILabel>();
        UILabel effectLabel = this.transform.FindChild("effctLabel").GetComponent<UILabel>();
        if (this.isAtkUp)
        {
            // First frame of the effect: isDisabled latches, the disabled sprite is set and the
            // "Lines" clock hands are shown.
            if (this.isDisabled == false)
            {
                this.isDisabled = true;
                uibutton.disabledSprite = "secret_weapon_atk_up_b";
                this.transform.FindChild("Lines").gameObject.SetActive(true);
            }
            this.effectCount -= Time.deltaTime;
            countLabel.text = string.Empty + (this.maxCount - this.count);
            // Seconds left, truncated toward zero: 4.7 shows "4", and -0.3 on the final frame also
            // shows "0".
            effectLabel.text = string.Empty + (int)this.effectCount;
            this.guage.fillAmount = this.effectCount / this.effectMaxCount;
            // The hand angle goes from 450, the same direction as line1 at 90, at full time down
            // to 90 as time runs out. For a 10 s effect with 2.5 s left the fraction is 0.25, the
            // gauge is a quarter full and line2 sits at 180.
            float handAngle = 90f + 360f * (this.effectCount / this.effectMaxCount);
            this.transform.FindChild("Lines").FindChild("line1").localRotation = Quaternion.Euler(0f, 0f, 90f);
            this.transform.FindChild("Lines").FindChild("line2").localRotation = Quaternion.Euler(0f, 0f, handAngle);
            // The effect ends on the first frame effectCount is negative; clearing isDisabled lets
            // the normal branch re-enable the button on the next frame if uses remain.
            if (this.effectCount < 0f)
            {
                this.isAtkUp = false;
                this.isDisabled = false;
                this.transform.FindChild("Lines").gameObject.SetActive(false);
            }
            this.labelSprite.SetActive(false);
            base.transform.localPosition = new Vector3(0f, 450f, 0f);
            return;
        }
        effectLabel.text = string.Empty;
        countLabel.text = string.Empty + (this.maxCount - this.count);
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.currentTxtNum != 4 && this.tManager.currentTxtNum != 9)
            {
                if (uibutton.enabled)
                {
                    uibutton.SetState(UIButtonColor.State.Disabled, true);
                    uibutton.enabled = false;
                    uibutton.normalSprite = "secret_weapon_atk_up_b";
                    this.labelSprite.SetActive(false);
                    base.transform.localPosition = new Vector3(0f, 450f, 0f);
                }
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                uibutton.normalSprite = "secret_weapon_atk_up";
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
                return;
            }
        }
        else
        {
            // When all uses are spent, the disabled state, hidden label sprite and low position
            // are reapplied every frame, while isDisabled only guards the sprite name.
            if (this.count >= this.maxCount)
            {
                if (this.isDisabled == false)
                {
                    this.isDisabled = true;
                    uibutton.disabledSprite = "secret_weapon_atk_up_b";
                }
                uibutton.SetState(UIButtonColor.State.Disabled, true);
                uibutton.enabled = false;
                this.labelSprite.SetActive(false);
                base.transform.localPosition = new Vector3(0f, 450f, 0f);
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
            }
        }
    }

    /// <summary>
    /// Mirror of setAtkButton driven by isDifUp, using the dif sprites and tutorial text 10, and
    /// setting the count label color to white when the button changes state.
    /// </summary>
    public void setDifButton()
    {
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        UILabel countLabel = this.transform.FindChild("count").FindChild("Count").GetComponent<UILabel>();
        UILabel effectLabel = this.transform.FindChild("effctLabel").GetComponent<UILabel>();
        if (this.isDifUp)
        {
            if (this.isDisabled == false)
            {
                this.isDisabled = true;
                uibutton.disabledSprite = "secret_weapon_dif_up_b";
                this.transform.FindChild("Lines").gameObject.SetActive(true);
            }
            this.effectCount -= Time.deltaTime;
            countLabel.text = string.Empty + (this.maxCount - this.count);
            effectLabel.text = string.Empty + (int)this.effectCount;
            this.guage.fillAmount = this.effectCount / this.effectMaxCount;
            float handAngle = 90f + 360f * (this.effectCount / this.effectMaxCount);
            this.transform.FindChild("Lines").FindChild("line1").localRotation = Quaternion.Euler(0f, 0f, 90f);
            this.transform.FindChild("Lines").FindChild("line2").localRotation = Quaternion.Euler(0f, 0f, handAngle);
            if (this.effectCount < 0f)
            {
                this.isDifUp = false;
                this.isDisabled = false;
                this.transform.FindChild("Lines").gameObject.SetActive(false);
            }
            this.labelSprite.SetActive(false);
            base.transform.localPosition = new Vector3(0f, 450f, 0f);
            return;
        }
        countLabel.text = string.Empty + (this.maxCount - this.count);
        effectLabel.text = string.Empty;
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.currentTxtNum != 4 && this.tManager.currentTxtNum != 10)
            {
                if (uibutton.enabled)
                {
                    uibutton.SetState(UIButtonColor.State.Disabled, true);
                    uibutton.enabled = false;
                    uibutton.normalSprite = "secret_weapon_dif_up_b";
                    this.labelSprite.SetActive(false);
                    base.transform.localPosition = new Vector3(0f, 450f, 0f);
                }
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                uibutton.normalSprite = "secret_weapon_dif_up";
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
                return;
            }
        }
        else
        {
            if (this.count >= this.maxCount)
            {
                if (this.isDisabled == false)
                {
                    this.isDisabled = true;
                    uibutton.disabledSprite = "secret_weapon_dif_up_b";
                }
                uibutton.SetState(UIButtonColor.State.Disabled, true);
                uibutton.enabled = false;
                countLabel.color = Color.white;
                this.labelSprite.SetActive(false);
                base.transform.localPosition = new Vector3(0f, 450f, 0f);
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                countLabel.color = Color.white;
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
            }
        }
    }

    /// <summary>
    /// Plane version of the button refresh: no timed effect, tutorial text 11, and otherwise the
    /// same spent-or-available rules as the normal branch of setAtkButton.
    /// </summary>
    public void setPlaneButton()
    {
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        UILabel countLabel = this.transform.FindChild("count").FindChild("Count").GetComponent<UILabel>();
        UILabel effectLabel = this.transform.FindChild("effctLabel").GetComponent<UILabel>();
        effectLabel.text = string.Empty;
        countLabel.text = string.Empty + (this.maxCount - this.count);
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.currentTxtNum != 4 && this.tManager.currentTxtNum != 11)
            {
                if (uibutton.enabled)
                {
                    uibutton.SetState(UIButtonColor.State.Disabled, true);
                    uibutton.enabled = false;
                    uibutton.normalSprite = "secret_weapon_plane_b";
                    effectLabel.text = string.Empty;
                    this.labelSprite.SetActive(false);
                    base.transform.localPosition = new Vector3(0f, 450f, 0f);
                }
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                uibutton.normalSprite = "secret_weapon_plane";
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
                return;
            }
        }
        else
        {
            if (this.count >= this.maxCount)
            {
                if (this.isDisabled == false)
                {
                    this.isDisabled = true;
                    uibutton.disabledSprite = "secret_weapon_plane_b";
                }
                uibutton.SetState(UIButtonColor.State.Disabled, true);
                uibutton.enabled = false;
                this.labelSprite.SetActive(false);
                base.transform.localPosition = new Vector3(0f, 450f, 0f);
                return;
            }
            if (uibutton.enabled == false)
            {
                uibutton.SetState(UIButtonColor.State.Normal, true);
                uibutton.enabled = true;
                this.labelSprite.SetActive(true);
                base.transform.localPosition = new Vector3(0f, 760f, 0f);
            }
        }
    }

    /// <summary>
    /// Attack-up click. Nothing happens unless play is running. In the tutorial it only works while
    /// currentTxtNum is 9 and buttonTapFlg is below 4; setting it to 4 rejects a second tap. Each
    /// item records its own buttonTapFlg value: bomb 1, heal 3, atk 4, dif 5, plane 6.
    /// </summary>
    public void clickAtk()
    {
        if (!this.gmanager.isPlaying)
        {
            return;
        }
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.currentTxtNum != 9 || this.tManager.buttonTapFlg >= 4)
            {
                return;
            }
            this.tManager.buttonTapFlg = 4;
            this.tManager.buttonPushed();
        }
        base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.tapItemAudioClip);
        Object.FindObjectOfType<TapParticle>().pushButton();
        // The effect runs as a coroutine started by name, so it spreads across frames while this
        // method returns at once.
        base.StartCoroutine("runAtkButton");
    }

    /// <summary>
    /// Same as clickAtk for defense-up, tied to tutorial text 10 and buttonTapFlg 5.
    /// </summary>
    public void clickDif()
    {
        if (!this.gmanager.isPlaying)
        {
            return;
        }
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.currentTxtNum != 10 || this.tManager.buttonTapFlg >= 5)
            {
                return;
            }
            this.tManager.buttonTapFlg = 5;
            this.tManager.buttonPushed();
        }
        base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.tapItemAudioClip);
        Object.FindObjectOfType<TapParticle>().pushButton();
        base.StartCoroutine("runDifButton");
    }

    /// <summary>
    /// Bomb click toggles arming. In the tutorial it only checks that tutoTxtNum is 6, with no
    /// buttonTapFlg guard, and records buttonTapFlg 1.
    /// </summary>
    public void clickBomb()
    {
        if (!this.gmanager.isPlaying)
        {
            return;
        }
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.tutoTxtNum != 6)
            {
                return;
            }
            this.tManager.buttonTapFlg = 1;
            this.tManager.buttonPushed();
        }
        base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.tapItemAudioClip);
        Object.FindObjectOfType<TapParticle>().pushButton();
        this.runBomb();
    }

    /// <summary>
    /// Plane click, tied to tutorial text 11 and buttonTapFlg 6; the effect runs at once through
    /// runPlane rather than a coroutine.
    /// </summary>
    public void clickPlane()
    {
        if (!this.gmanager.isPlaying)
        {
            return;
        }
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.currentTxtNum != 11 || this.tManager.buttonTapFlg >= 6)
            {
                return;
            }
            this.tManager.buttonTapFlg = 6;
            this.tManager.buttonPushed();
        }
        base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.tapItemAudioClip);
        Object.FindObjectOfType<TapParticle>().pushButton();
        this.runPlane();
    }

    /// <summary>
    /// Heal click, tied to tutorial text 8 and buttonTapFlg 3; the heal itself runs in the runHeal
    /// coroutine.
    /// </summary>
    public void clickHeal()
    {
        if (!this.gmanager.isPlaying)
        {
            return;
        }
        if (this.gmanager.isTutorial)
        {
            if (this.tManager.currentTxtNum != 8 || this.tManager.buttonTapFlg >= 3)
            {
                return;
            }
            this.tManager.buttonTapFlg = 3;
            this.tManager.buttonPushed();
        }
        base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.tapItemAudioClip);
        Object.FindObjectOfType<TapParticle>().pushButton();
        base.StartCoroutine("runHeal");
    }

    /// <summary>
    /// Attack-up effect. It picks operator message 13 or 14, since Random.Range with ints excludes
    /// the upper bound. In the first frame it reads the duration from the atk row matching the
    /// saved id, or 0 if none matches, disables the button, starts the countdown and spends one
    /// use.
    /// </summary>
    private IEnumerator runAtkButton()
    {
        OperatorData operatorData = GameDataManager.operatorTable[Random.Range(13, 15)];
        this.oManager.showMessage(operatorData.message, operatorData.txtName, operatorData.image, operatorData.priority);
        float time = 0f;
        int stockSecretWeaponAtk = GameDataManager.saveData.stockSecretWeaponAtk;
        SwAtkUpData[] atkTable = GameDataManager.swAtkTable;
        for (int i = 0; i < atkTable.Length; i++)
        {
            if (atkTable[i].id == stockSecretWeaponAtk)
            {
                time = atkTable[i].time;
            }
        }
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        uibutton.enabled = false;
        uibutton.SetState(UIButtonColor.State.Disabled, true);
        // Setting both to the same value makes the gauge start full; setAtkButton then counts
        // effectCount down.
        this.effectMaxCount = this.effectCount = time;
        this.isAtkUp = true;
        this.count++;
        // After one frame the sound plays, and after a further 0.1 s each unit gets runAtkUp, 0.2
        // s apart: with 3 units they fire 0.1, 0.3 and 0.5 s after the sound. gmanager.units is
        // re-read each step, so its current Count bounds the loop.
        yield return null;
        base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.upAudioClip);
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < this.gmanager.units.Count; i++)
        {
            PlayerUnit playerUnit = (PlayerUnit) ((GameObject)this.gmanager.units[i]).GetComponent("PlayerUnit");
            playerUnit.runAtkUp();
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Defense-up effect, like runAtkButton but with messages 15 or 16, count raised before the
    /// duration lookup, and no one-frame wait before the sound.
    /// </summary>
    private IEnumerator runDifButton()
    {
        OperatorData operatorData = GameDataManager.operatorTable[Random.Range(15, 17)];
        this.oManager.showMessage(operatorData.message, operatorData.txtName, operatorData.image, operatorData.priority);
        float time = 0f;
        this.count++;
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        uibutton.enabled = false;
        uibutton.SetState(UIButtonColor.State.Disabled, true);
        int stockSecretWeaponDif = GameDataManager.saveData.stockSecretWeaponDif;
        SwDifUpData[] difTable = GameDataManager.swDifTable;
        for (int i = 0; i < difTable.Length; i++)
        {
            if (difTable[i].id == stockSecretWeaponDif)
            {
                time = difTable[i].time;
            }
        }
        this.effectMaxCount = this.effectCount = time;
        this.isDifUp = true;
        base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.upAudioClip);
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < this.gmanager.units.Count; i++)
        {
            PlayerUnit playerUnit = (PlayerUnit) ((GameObject)this.gmanager.units[i]).GetComponent("PlayerUnit");
            playerUnit.runDifUp();
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Toggles the bomb. If gmanager.bombFlg is set, a tap disarms it and returns the use;
    /// otherwise it arms if a use is left and spends it. With maxCount 2 and count 1, arming makes
    /// count 2 and a second tap disarms, leaving count at 1; at count 2 with nothing armed, the tap
    /// only clamps and returns.
    /// </summary>
    private void runBomb()
    {
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        if (this.gmanager.bombFlg)
        {
            // There is nothing to give back when no use is recorded, so count is floored at 0.
            if (this.count <= 0)
            {
                this.count = 0;
                return;
            }
            this.bombFlag = false;
            uibutton.enabled = true;
            uibutton.normalSprite = "secret_weapon_bomb";
            this.gmanager.bombFlg = false;
            this.count--;
        }
        else
        {
            if (this.count >= this.maxCount)
            {
                this.count = this.maxCount;
                return;
            }
            this.bombFlag = true;
            uibutton.enabled = true;
            uibutton.normalSprite = "secret_weapon_bomb_a";
            this.gmanager.bombFlg = true;
            this.count++;
            base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.shotBombAudioClip);
        }
    }

    /// <summary>
    /// Disarms and gives back one use without checking count; Update calls it when the game is
    /// paused with a bomb armed.
    /// </summary>
    public void cancelBomb()
    {
        UIButton uibutton = (UIButton) this.GetComponent("UIButton");
        this.bombFlag = false;
        uibutton.enabled = true;
        uibutton.normalSprite = "secret_weapon_bomb";
        this.gmanager.bombFlg = false;
        this.count--;
    }

    /// <summary>
    /// Heal effect: it spends a use at once, then after one frame plays the heal sound, shows
    /// operator message 11 or 12 and calls runHeal on each unit, one unit per frame.
    /// </summary>
    private IEnumerator runHeal()
    {
        this.count++;
        yield return null;
        base.audio.PlayOneShot(SingletonMonoBehaviour<SoundManager>.Instance.healAudioClip);
        OperatorData operatorData = GameDataManager.operatorTable[Random.Range(11, 13)];
        this.oManager.showMessage(operatorData.message, operatorData.txtName, operatorData.image, operatorData.priority);
        for (int i = 0; i < this.gmanager.units.Count; i++)
        {
            PlayerUnit playerUnit = (PlayerUnit) ((GameObject)this.gmanager.units[i]).GetComponent("PlayerUnit");
            playerUnit.runHeal();
            yield return null;
        }
    }

    /// <summary>
    /// The plane effect runs in a single call: it spends a use, asks gmanager to add a plane unit
    /// and shows operator message 17 or 18.
    /// </summary>
    private void runPlane()
    {
        this.count++;
        this.gmanager.AddPlaneUnit();
        OperatorData operatorData = GameDataManager.operatorTable[Random.Range(17, 19)];
        this.oManager.showMessage(operatorData.message, operatorData.txtName, operatorData.image, operatorData.priority);
    }
}
