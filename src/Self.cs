/*
 * Cannon control panel for the local player. It turns add and subtract clicks, long presses, the
 * seek slider and keyboard shortcuts into a pending bullet multiple, _multiple, clamped between
 * min and max, and sends cannon switches and assist-skill toggles through mFishing. LoadInfo binds
 * the player, coin label and weapon list, and SetDifference sets the range used by the slider
 * maths, so both precede use. Holding a button past 0.5 s opens the slider, which hides again 1.5
 * s later unless its thumb is held. It also keeps a local coin balance for affordability checks,
 * toggles four assist skills and builds the weapon panel per game name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class Self : MonoBehaviour
{

    public BYMaster mFishing;
    public Player player;

    public UIWidget widget;
    public GameObject slider;
    public UISlider slider_bar;
    public TweenScale tweenS;
    public UILabel coin_once;
    UILabel coin_count;

    public GameObject button_add;
    public GameObject button_sub;
    public GameObject button_gun;

    public GameObject panel_weapon;

    public bool current_skill_
    {
        get;
        set;
    }

    public int max_bullet_multiple_
    {
        get;
        set;
    }

    public int min_bullet_multiple_
    {
        get;
        set;
    }

    /// <summary>
    /// Setting it first stores the old value in last_bullet_mulriple_, raised to
    /// min_bullet_multiple_ if below it (old 0 with min 10 stores 10); the getter reads
    /// current_mulriple.
    /// </summary>
    public int current_bullet_mulriple_
    {
        get { return current_mulriple; }
        set
        {
            last_bullet_mulriple_ = current_mulriple;
            if (last_bullet_mulriple_ < min_bullet_multiple_)
            {
                last_bullet_mulriple_ = min_bullet_multiple_;
            }
            current_mulriple = value;
        }
    }


    public int last_bullet_mulriple_
    {
        get;
        set;
    }

    public AssistSkill[] assistSkills;

    public GameObject skillStateEffect;

    /// <summary>
    /// Local coin balance: seeded from info["score"] in LoadInfo, replaced by SetCurrentCoin and
    /// reduced by each ExpendCoin.
    /// </summary>
    long mCoin;

    /// <summary>
    /// ShowTime counts how long an add or sub button is held; HideTime counts how long the slider
    /// has shown and is zero while it is hidden, which ShowSeekBar uses as its gate.
    /// </summary>
    float ShowTime;
    float HideTime;

    bool pressedAdd = false;

    //是否按下形态按钮。
    bool mIsPressed = false;
    //是否拖动。
    bool mSliderIsPressed = false;

    int current_mulriple;
    /// <summary>
    /// Mirrors ShowTime during a hold and is cleared 0.1 s after release; clicks after a hold over
    /// 0.2 s and slider value changes while it is non-zero are ignored.
    /// </summary>
    float pressTime;

    /// <summary>
    /// max minus min, set by SetDifference; it divides every slider conversion, so it has to be set
    /// and non-zero first.
    /// </summary>
    int difference;
    /// <summary>
    /// Pending multiple chosen on this panel; it is only sent via SendSwitchCannon, and SetMultiple
    /// copies the confirmed current_bullet_mulriple_ back into it.
    /// </summary>
    int _multiple;

    /// <summary>
    /// Assist-skill toggles; isBig and isKing are kept mutually exclusive by AssistButtonHandle.
    /// </summary>
    bool isSpeed;
    bool isDartle;
    bool isBig;
    bool isKing;

    // Use this for initialization
    void Start()
    {
        // Add and sub get both click and press handlers: the press handler measures hold time so
        // the click that ends a long hold can be discarded.
        UIEventListener.Get(button_add).onClick = ButtonOnClickHandle;
        UIEventListener.Get(button_sub).onClick = ButtonOnClickHandle;
        UIEventListener.Get(button_add).onPress = ButtonOnPressHandle;
        UIEventListener.Get(button_sub).onPress = ButtonOnPressHandle;
        UIEventListener.Get(slider_bar.gameObject).onPress = ThumbOnPressHandle;

        for (int i = 0; i < assistSkills.Length; i++)
        {
            UIEventListener.Get(assistSkills[i].gameObject).onClick = AssistButtonHandle;
        }

        slider_bar.onDragFinished = OnDragFinished;
        current_skill_ = true;

        // The guide arrow, when present, hides itself after 3 seconds.
        jiantou = transform.Find("jiantou");
        if (jiantou != null)
        {
            Invoke("HideJiantou", 3.0f);
        }
        // Found by full path; ShowPanelCrytallack uses it, so the object has to exist at Start.
        panel_crytalLack = GameObject.Find("UI Root/Panel_crytalLack");
    }

    Transform jiantou;
    /// <summary>
    /// 隐藏指引动画
    /// </summary>
    void HideJiantou()
    {
        jiantou.gameObject.SetActive(false);
    }

    public void LoadInfo(Player player, JSONObject info, List<JSONObject> myprops = null)
    {
        if (widget == null)
        {
            widget = gameObject.GetComponent<UIWidget>();
        }
        // A player flipped vertically (scale y -1) gets a flipped panel too, so the panel mirrors
        // with it.
        if (player.transform.localScale.y == -1)
        {
            transform.localScale = new Vector3(1, -1, 1);
        }
        // Anchors all four sides to the player with zero offsets.
        widget.SetAnchor(player.gameObject, 0, 0, 0, 0);

        coin_count = FKBY_Singleton<UI_Match>.Instance.label_holdCoin;

        // score is read as a JSON number and truncated to long.
        mCoin = (long)info["score"].n;
        this.player = player;

        // The weapon list is built per game: FKBY creates buttons from Global.gunArray, DNTG
        // enables the existing children.
        if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            SetGunList();
        }
        else if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            InitGunList();
        }
        loadGunInfo(myprops);
    }
    #region 回调

    /// <summary>
    /// Replaces the multiple label and gun button; the gun button then opens the weapon panel on
    /// click.
    /// </summary>
    public void SetSelfOnClick(UILabel label, GameObject go)
    {
        coin_once = label;
        button_gun = go;
        UIEventListener.Get(button_gun).onClick = ButtonOnClickHandle;
    }

    void ButtonOnClickHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (button_add.name.Equals(go.name))
        {
            // A click ending a hold longer than 0.2 s is ignored, so a long press that opened the
            // slider does not also step the multiple.
            if (pressTime > 0.2f)
            {
                return;
            }
            AddMultiple();
        }
        else if (button_sub.name.Equals(go.name))
        {
            if (pressTime > 0.2f)
            {
                return;
            }
            SubMultiple();
        }
        else if (button_gun.name.Equals(go.name))
        {
            // The panel is shown, then scaled up with an overshoot ease; HideWeaponPanel scales it
            // back to zero.
            panel_weapon.SetActive(true);
            panel_weapon.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }
    }

    private void AddMultiple()
    {
        if (player.skillAttacked)
        {
            return;
        }
        // Steps by min_bullet_multiple_ and clamps: min 10, max 100 and _multiple 95 give 105,
        // clamped to 100. The result is only requested through SendSwitchCannon.
        _multiple += min_bullet_multiple_;
        _multiple = Mathf.Clamp(_multiple, min_bullet_multiple_, max_bullet_multiple_);
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            // DNTG derives the cannon type from the big gun type and the new multiple; FKBY keeps
            // the current gun type.
            int l = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, _multiple);
            mFishing.SendSwitchCannon(l, _multiple);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            mFishing.SendSwitchCannon(player.kCannon.GetGunType(), _multiple);
        }
    }
    private void SubMultiple()
    {
        if (player.skillAttacked)
        {
            return;
        }
        // Same step downward; with min 10 a value of 10 becomes 0 and clamps back to 10.
        _multiple -= min_bullet_multiple_;
        _multiple = Mathf.Clamp(_multiple, min_bullet_multiple_, max_bullet_multiple_);
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            int l = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, _multiple);
            mFishing.SendSwitchCannon(l, _multiple);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            mFishing.SendSwitchCannon(player.kCannon.GetGunType(), _multiple);
        }
    }

    public void ButtonOnPressHandle(GameObject go, bool state)
    {
        // Pressing starts the hold timer; releasing stops it, resets ShowTime and clears pressTime
        // 0.1 s later, so a click right after release still sees the hold length.
        mIsPressed = state;
        if (mIsPressed)
        {
            StartCoroutine("ShowSeekBar");
        }
        else
        {
            StopCoroutine("ShowSeekBar");
            ShowTime = 0;

            Invoke("clearPressTime", 0.1f);
        }
        // Records which button was pressed so the slider opens on that side.
        if (button_add.name.Equals(go.name))
        {
            pressedAdd = true;
        }
        else if (button_sub.name.Equals(go.name))
        {
            pressedAdd = false;
        }
    }

    void clearPressTime()
    {
        pressTime = 0;
    }

    void ThumbOnPressHandle(GameObject go, bool state)
    {
        mSliderIsPressed = state;
    }

    void OnDragFinished()
    {
        // After a drag the hide countdown runs again and the slider's multiple is sent.
        StartCoroutine("HideSeekBar");
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            int l = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, _multiple);
            mFishing.SendSwitchCannon(l, _multiple);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            mFishing.SendSwitchCannon(player.kCannon.GetGunType(), _multiple);
        }
    }
    #endregion

    #region Method
    public void OnGunValueChange()
    {
        // Ignored during a hold or just after one (pressTime > 0).
        if (pressTime > 0)
        {
            return;
        }
        if (player.skillAttacked)
        {
            // While skillAttacked the slider is snapped back to the current _multiple instead of
            // changing it.
            slider_bar.value = (float)(_multiple - min_bullet_multiple_) / (float)difference;
            return;
        }
        // Maps slider 0..1 linearly onto min..max, truncating: min 10, max 100 and value 0.5 give
        // (int)45 + 10 = 55.
        _multiple = (int)(slider_bar.value * difference) + min_bullet_multiple_;
        coin_once.text = _multiple.ToString();
    }

    IEnumerator ShowSeekBar()
    {

        // Accumulates hold time each frame; past 0.5 s, and only while the slider is hidden
        // (HideTime == 0), it opens the slider and hands over to HideSeekBar.
        while (mIsPressed)
        {
            yield return new WaitForEndOfFrame();
            ShowTime += Time.deltaTime;
            pressTime = ShowTime;
            if (ShowTime > 0.5f && HideTime == 0)
            {
                if (pressedAdd)
                {
                    // Offset to the right for add and to the left for sub.
                    slider.transform.localPosition = new Vector3(100, 0, 0);
                }
                else
                {
                    slider.transform.localPosition = new Vector3(-100, 0, 0);
                }
                slider.SetActive(true);
                // Removes a hide callback left from an earlier reverse, so finishing the forward
                // tween does not hide the slider again.
                tweenS.onFinished.Clear();
                tweenS.PlayForward();

                AudioHelper.getInstance().PlayOnClickAudio("onDrag");

                ShowTime = 0;
                StartCoroutine("HideSeekBar");
                StopCoroutine("ShowSeekBar");
            }
        }
    }

    /// <summary>
    /// Counts display time; once past 1.5 s with the thumb not held, plays the scale tween
    /// backwards and SetHideTime hides the slider when it ends.
    /// </summary>
    IEnumerator HideSeekBar()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            HideTime += Time.deltaTime;

            if (HideTime > 1.5f && !mSliderIsPressed)
            {
                EventDelegate.Add(tweenS.onFinished, SetHideTime);
                tweenS.PlayReverse();
                StopCoroutine("HideSeekBar");
            }
        }
    }


    /// <summary>
    /// Resetting HideTime to 0 lets ShowSeekBar open the slider again.
    /// </summary>
    public void SetHideTime()
    {
        HideTime = 0;
        slider.SetActive(false);
    }
    public void ClickHideWeaponPanel()
    {
        if (panel_weapon.activeSelf)
        {
            HideWeaponPanel();
        }
    }
    /// <summary>
    /// Acts only when the slider is visible and its scale tween is idle, then hides it the same way
    /// as the timeout.
    /// </summary>
    public void ClickHideSeekBar()
    {
        if (slider.activeSelf && !tweenS.enabled)
        {
            EventDelegate.Add(tweenS.onFinished, SetHideTime);
            tweenS.PlayReverse();
            StopCoroutine("HideSeekBar");
        }
    }

    /// <summary>
    /// Deducts one shot at the confirmed multiple and refreshes the hold-coin label if LoadInfo
    /// bound it.
    /// </summary>
    public void ExpendCoin()
    {
        mCoin -= current_bullet_mulriple_;
        if (coin_count != null)
        {
            coin_count.text = UIHelper.SetCoinStandard(mCoin.ToString());
        }
    }

    public void SetCurrentCoin(long _coin)
    {
        mCoin = _coin;
    }

    public void SetDifference()
    {
        difference = max_bullet_multiple_ - min_bullet_multiple_;
    }

    /// <summary>
    /// Special shots are checked against crystals; normal ones need mCoin at least the current
    /// multiple: 50 coins at multiple 50 pass, 49 fail.
    /// </summary>
    public bool hasEnoughCoin(bool isSpecial)
    {
        if (isSpecial)
        {
            return player.hasEnoughCrystal();
        }
        long pos = mCoin - current_bullet_mulriple_;
        if (pos < 0)
        {
            return false;
        }
        return true;
    }

    private void weaponHandle(GameObject go)
    {
        if (player.skillAttacked)
        {
            return;
        }

        // Weapon button names are their gun index; a non-numeric name is ignored.
        int gunIndex = -1;
        if (!int.TryParse(go.name, out gunIndex))
        {
            gunIndex = -1;
            return;
        }
        ChangeWeapon(gunIndex);
    }
    public void ChangeWeapon(int index)
    {
        if (player.skillAttacked)
        {
            return;
        }
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            if (index < 0)
            {
                return;
            }
            // DNTG has three big gun types and larger indices wrap, e.g. 4 % 3 = 1; picking the
            // current type does nothing.
            index %= 3;
            if (player.kCannon.GunTypeBig == index)
            {
                return;
            }
            player.kCannon.GunTypeBig = index;
            // index now holds the cannon type for the new big type at the current multiple.
            index = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, current_bullet_mulriple_);

        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
        }
        // For FKBY the index is passed unchanged as the cannon type.
        mFishing.SendSwitchCannon(index, current_bullet_mulriple_);

        AudioHelper.getInstance().PlayOnClickAudio("changeWeapon");

        HideWeaponPanel();
    }


    /// <summary>
    /// 隐藏武器界面
    /// </summary>
    void ObjectSetActive()
    {
        panel_weapon.SetActive(false);
    }

    void HideWeaponPanel()
    {
        panel_weapon.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutCubic).OnComplete(ObjectSetActive);
    }

    /// <summary>
    /// Buckets the multiple's position in min..max into five 20 % bands: min 10, max 110 and
    /// multiple 60 give 0.5, index 2. Values below min or above max yield 0.
    /// </summary>
    public int getGunIndex(int currentMulriple)
    {
        float percent = (float)(currentMulriple - min_bullet_multiple_) / (float)difference;

        int index = 0;
        if (percent < 0.2f)
        {
            index = 0;
        }
        else if (percent < 0.4f)
        {
            index = 1;
        }
        else if (percent < 0.6f)
        {
            index = 2;
        }
        else if (percent < 0.8f)
        {
            index = 3;
        }
        else if (percent <= 1)
        {
            index = 4;
        }

        return index;
    }

    private void AssistButtonHandle(GameObject go)
    {
        // Assist buttons do nothing until the guide is complete or while skillAttacked.
        if (!Global.CompleteGuide)
        {
            return;
        }

        if (player.skillAttacked)
        {
            return;
        }

        AudioHelper.getInstance().PlayOnClickAudio("onClick");

        //判断当前按下了哪一个技能
        if (assistSkills[0].gameObject.name.Equals(go.name))
        {
            // The clicked object is matched by name, so each assistSkills entry needs a distinct
            // name; indices 0 to 3 map to speed, dartle, big fish and fish king.
            isSpeed = !isSpeed;
            player.kCannon.ChangeSpeed(isSpeed);
        }
        else if (assistSkills[1].gameObject.name.Equals(go.name))
        {
            isDartle = !isDartle;
            player.kCannon.ShangeDartle(isDartle);
        }
        else if (assistSkills[2].gameObject.name.Equals(go.name))
        {
            isBig = !isBig;
            // Big-fish and fish-king tracking exclude each other: turning one on clears the
            // other's flag.
            if (isBig && isKing)
            {
                isKing = false;
            }
            player.kCannon.trackBigFish(isBig);
        }
        else if (assistSkills[3].gameObject.name.Equals(go.name))
        {
            isKing = !isKing;
            if (isKing && isBig)
            {
                isBig = false;
            }
            player.kCannon.trackFishKing(isKing);
        }
        // Every toggle updates the player's effect state and resends all four flags.
        SetAuxiliaryEffects();
    }

    public bool GetSkillEffect()
    {
        if (!isSpeed && !isDartle && !isBig && !isKing)
        {
            return false;
        }
        return true;
    }

    public void ReleaseSpeedSkill()
    {
        player.kCannon.ChangeSpeed(true);
    }

    /// <summary>
    /// Needs at least four assistSkills entries; values go to them by index.
    /// </summary>
    public void SetSkillAnger(float anger0, float anger1, float anger2, float anger3)
    {
        assistSkills[0].AddAmount(anger0);
        assistSkills[1].AddAmount(anger1);
        assistSkills[2].AddAmount(anger2);
        assistSkills[3].AddAmount(anger3);
    }


    /// <summary>
    /// Only the first assist button is enabled or greyed out (alpha 0.5); turning the state off
    /// clears all four toggles and resends them.
    /// </summary>
    public void SkillState(bool state)
    {
        current_skill_ = state;
        GameObject go = assistSkills[0].gameObject;

        go.GetComponent<BoxCollider>().enabled = state;

        UIWidget widget = go.GetComponent<UIWidget>();
        if (state)
        {
            widget.alpha = 1;
        }
        else
        {
            widget.alpha = 0.5f;
        }

        if (!current_skill_)
        {
            isSpeed = false;
            isDartle = false;
            isBig = false;
            isKing = false;
            SetAuxiliaryEffects();
        }
    }

    public void sendAuxiliaryEffects()
    {
        // Flags go out as 1 or 0 in the order speed, dartle, big, king.
        mFishing.SendAuxiliaryEffects(isSpeed ? 1 : 0, isDartle ? 1 : 0, isBig ? 1 : 0, isKing ? 1 : 0);
    }

    private void loadGunInfo(List<JSONObject> myprops = null)
    {
    }

    #endregion
    public void changeSliderValue()
    {
        // Inverse of the slider mapping: current 55 with min 10 and max 100 gives 45 / 90 = 0.5.
        slider_bar.value = (float)(current_bullet_mulriple_ - min_bullet_multiple_) / (float)difference;
    }

    #region 快捷键操作

    /// <summary>
    /// Shortcuts are ignored while skillAttacked, and the else-if chain handles at most one key per
    /// frame.
    /// </summary>
    void Update()
    {
        if (player.skillAttacked)
        {
            return;
        }
        if (Input.anyKey)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                AddMultiple();
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                SubMultiple();
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                player.kCannon.LockFish();
            }
            else if (Input.GetKeyDown(KeyCode.Q))
            {
                player.kCannon.CanelLockFish();
            }
            else if (Input.GetKeyDown(KeyCode.Return))
            {
                // Return toggles dartle like the second assist button, without the guide check.
                isDartle = !isDartle;
                player.kCannon.ShangeDartle(isDartle);
                SetAuxiliaryEffects();
            }
            else if (Input.GetKeyDown(KeyCode.F1))
            {
                // In DNTG F1 to F3 pick big gun types directly; in FKBY F1 to F11 pick the n-th
                // entry of gunList.
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                    ChangeWeapon(0);
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(0);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F2))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                    ChangeWeapon(1);
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(1);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F3))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                    ChangeWeapon(2);
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(2);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F4))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(3);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F5))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(4);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F6))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(5);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F7))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(6);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F8))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(7);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F9))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(8);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F10))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(9);
                }
            }
            else if (Input.GetKeyDown(KeyCode.F11))
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    _ChangeWeapon(10);
                }
            }
        }
    }

    public void SetMultiple()
    {
        // Syncs the pending multiple to the confirmed one so later steps start from it.
        _multiple = current_bullet_mulriple_; ;
    }
    void SetAuxiliaryEffects()
    {
        if (!isSpeed && !isDartle && !isBig && !isKing)
        {
            player.SetSkillEffect(false);
        }
        else
        {
            player.SetSkillEffect(true);
        }
        sendAuxiliaryEffects();
    }
    #endregion

    #region 道具
    GameObject panel_crytalLack;
    /// <summary>
    /// Assigning onClick replaces any earlier handler, so showing the panel again does not stack
    /// callbacks.
    /// </summary>
    public void ShowPanelCrytallack()
    {

        panel_crytalLack.SetActive(true);
        UIEventListener.Get(panel_crytalLack.transform.FindChild("Button_OK").gameObject).onClick = CrytallackPanelHadle;
        UIEventListener.Get(panel_crytalLack.transform.FindChild("Button_Canel").gameObject).onClick = CrytallackPanelHadle;
    }
    void CrytallackPanelHadle(GameObject go)
    {
        if (go.name == "Button_OK")
        {
            // OK adds 1000 crystals and pushes the count to the player; only Button_Canel closes
            // the panel.
            player.kCannon.gun.crytalNum += 1000;
            player.SetCrystalNum(player.kCannon.gun.crytalNum);
        }
        else if (go.name == "Button_Canel")
        {
            panel_crytalLack.SetActive(false);
        }
    }
    #endregion

    #region 多款炮台
    List<string> gunList;

    #region 灯鸟
    /// <summary>
    /// Reuses the gun buttons already under Sprite_bg/gun and wires each to weaponHandle.
    /// </summary>
    private void InitGunList()
    {
        Transform par = panel_weapon.transform.FindChild("Sprite_bg/gun");
        for (int i = 0; i < par.childCount; i++)
        {
            GameObject go = par.GetChild(i).gameObject;
            go.SetActive(true);
            UIEventListener.Get(go).onClick = weaponHandle;
        }
        // Background width fits the children: 105 per button plus 5 for each gap and edge, so 3
        // buttons give 315 + 20 = 335.
        par.parent.GetComponent<UISprite>().width = par.childCount * 105 + (par.childCount + 1) * 5;
        // repositionNow asks the UIGrid to lay the children out again.
        par.GetComponent<UIGrid>().repositionNow = true;
    }

    #endregion

    #region 皇冠捕鱼
    public void SetGunList()
    {
        // Global.gunArray is a colon-separated list of gun indices; int.Parse below throws on a
        // non-numeric entry.
        string[] gunarrays = Global.gunArray.Split(':');
        gunList = new List<string>(gunarrays);

        string strCoinBase = mFishing.mUnitMoney.ToString();
        // Guns 5 to 9 are offered only when the unit money prints as 1 or 10.
        bool unLock = (strCoinBase.Equals("1") || strCoinBase.Equals("10")) ? true : false;

        GameObject prefab = panel_weapon.transform.FindChild("Sprite_bg/prefab").gameObject;
        // The atlas is set on the template once, so every clone inherits it.
        prefab.transform.GetChild(0).GetComponent<UISprite>().atlas = (BYResourceManager.LoadAsset("Atlas_GunTexture", "GunTexture.prefab", false) as GameObject).GetComponent<UIAtlas>();

        Transform par = panel_weapon.transform.FindChild("Sprite_bg/gun");
        Dictionary<int, GunInfo> gunDient = FishDefine.loadWeaponTextrue();
        foreach (string index in gunarrays)
        {
            int indexInt = int.Parse(index);
            if (indexInt > 4 && indexInt < 10 && !unLock)
            {
                continue;
            }
            GameObject go = (GameObject)GameObject.Instantiate(prefab);
            go.transform.parent = par;
            go.transform.localScale = Vector3.one;
            // The button name is the gun index, which weaponHandle parses back.
            go.name = index;
            UISprite us = go.transform.GetChild(0).GetComponent<UISprite>();
            GunInfo gf;
            // Guns without an entry in the texture table keep the template's sprite.
            if (gunDient.TryGetValue(indexInt, out gf))
            {
                us.spriteName = gunDient[indexInt].name;
                us.MakePixelPerfect();
                us.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                us.height = 100;
                us.transform.localScale = transform.localScale;
            }
            go.SetActive(true);
            UIEventListener.Get(go).onClick = weaponHandle;
        }
        // Width counts every child under par, including any present before this call.
        par.parent.GetComponent<UISprite>().width = par.childCount * 105 + (par.childCount + 1) * 5;
        par.GetComponent<UIGrid>().repositionNow = true;
    }

    #endregion
    private void _ChangeWeapon(int index)
    {
        // index is a slot in gunList, whose entry is the gun index: gunList 2:5:7 and F2 give
        // ChangeWeapon(5); slots beyond the list are ignored.
        if (gunList.Count > index)
        {
            ChangeWeapon(int.Parse(gunList[index]));
        }
    }
    #endregion
}
