/*
 * Controls one seat's cannon in a fish-shooting scene: aiming, firing, switching guns, crazy mode
 * and NPC play. Each frame, Update sends control down one of four paths: local input in
 * PlayerUpdate, following a server lock for other humans, the NPC loop in NpcUpdate, or a passive
 * NPC that only fires at its current fish. A local shot goes through FireBullet, which handles the
 * interval, coins and crazy requests, and then FiredBullets. FiredBullets spawns into the shared
 * _bullet field, configures it and lets ModeControl add gun-specific motion; remote shots arrive
 * through FiredBulletFromServer. Init must run first, then SetInfo. Gun records are built lazily
 * by getGun and cached in Guns, and each record carries its own crazy gauge, which startCarzy and
 * the waitCarzyEnd coroutine spend.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using System;

public class Game_Gun : MonoBehaviour
{
    /// <summary>
    /// Per-gun record built by getGun. It holds the prefabs, the scene parts and the mutable firing
    /// state, so each gun keeps its own gauge and timing.
    /// </summary>
    [Serializable]
    public class Gun
    {
        public string name;
        /// <summary>
        /// Besides naming the gun, this selects the handler in ModeControl, the 5 to 9 special
        /// range in isSpecial and the prefab names in getGun.
        /// </summary>
        public int index;
        //the index is the gun id
        public GameObject bullet;
        public GameObject crazy_bullet;
        public GameObject fireEffect;
        public GameObject crazy_fireEffect;     //发射时的特效
        public GameObject hit;
        public GameObject crazy_hit;            //子弹撞到鱼的特效
        public Animation gunAnim;
        public Transform firePoint;
        public Transform fireEffectPoint;
        /// <summary>
        /// Fill of the crazy gauge, drawn on crazyAni. At 1 or more, FireBullet asks the server for
        /// crazy mode, and waitCarzyEnd drains it back toward 0.
        /// </summary>
        public float crazy_energy;
        /// <summary>
        /// Working seconds between shots, changed by speed skills and crazy mode 1. Every restore
        /// goes back to originalIntervalTime.
        /// </summary>
        public float intervalTime;
        public float originalIntervalTime;
        /// <summary>
        /// Applied to spawned bullets when nonzero, and used as the DOTween speed in the gas and
        /// magic modes. SpeedRecover puts originalSpeed back.
        /// </summary>
        public float speed;
        public float originalSpeed;
        public string fireAudio;
        public string hitAudio;
        /// <summary>
        /// Read from mFishing.propMap for guns 5 to 9 and zero for every other gun.
        /// </summary>
        public int crytalNum;
        /// <summary>
        /// Selects the behaviour in StartCrazyMode: 1 shortens the interval and adds missiles, 2
        /// launches the piranha volley, 3 throws a launcher at a point.
        /// </summary>
        public int crazyMode;
    }

    public BYMaster mFishing;
    public Self self;
	public Player player;		// the player own Game_Gun.cs
    /// <summary>
    /// Created by Init with the first gun. ChangeGun adds other guns on first use.
    /// </summary>
    public Dictionary<int, Gun> Guns;        //all the guns with all the index
    /// <summary>
    /// Cannon position in screen pixels through the UI camera. The aiming methods refresh it, and
    /// AujustAngle and FiredBulletFromServer reuse the last value.
    /// </summary>
    public Vector3 ScreenPos { get; set; }
    private Camera uiCamera;
    private Camera worldCamera;
    public UISprite crazyAni;
    public GameObject kCrazyEffect;
    public bool isCrazy = false;
    public string Uid { get; set; }
    /// <summary>
    /// True only when the seat is flagged as NPC and mFishing.NpcControl is set. A seat with only
    /// _Npc set gets the passive aim-and-fire path in Update.
    /// </summary>
    public bool Npc {
        get { return _Npc && mFishing.NpcControl; }
        set { _Npc = value; }
    }
    /// <summary>
    /// Time of the last shot in realtimeSinceStartup. Both FireBullet's interval check and the
    /// laser animation measure from it.
    /// </summary>
    private float mTime;
    private ParticleSystem _effect;
    /// <summary>
    /// Holds the bullet spawned by the latest NormalBullets or CrazyBullets call. The code after
    /// the spawn, including the mode handlers, configures this shared field, so the spawn must come
    /// first.
    /// </summary>
    private Game_Bullet _bullet;
    private bool _bulletAcceleration = false;
    private float _lastSpeed;
    private bool _dartle = false;
    public bool _trackBigFish = false;
    public bool _trackFishKing = false;
    /// <summary>
    /// PlayerUpdate moves this into currentFish on its next run, so the target changes at one point
    /// per frame.
    /// </summary>
    private Game_Fish autoLockFish;       //the fish that should be aiming, doesn't exist immediately
    private Game_Fish.FishType gFishType;
    private Game_Fish currentFish = null;    //the fish that is aiming, exist immediately
    /// <summary>
    /// While set, Update hides the indicator and skips all aiming and firing.
    /// </summary>
    private bool isCutWave = false;
    private bool isPauseFire = false;       //used when fishGroup want to kill all the fish
    public string Multiple { get; set; }
    public string Crazyid { get; set; }
    UI_Match uiMatch;

    private Animation crazyGunAni;
    private Animation crazyMissileAni1;
    private Animation crazyMissileAni2;
    private Transform crazyFirePoint;
    private Transform crazyBlastPoint;
    private Transform crazyMissilePoint1;
    private Transform crazyMissilePoint2;

    private bool _Npc = false;
    /// <summary>
    /// Guns 5 to 9 count as special. This changes the coin check and spending, whether skills are
    /// on, and the crystal display.
    /// </summary>
    public bool isSpecial
    {
        get
        {
            if (gun.index > 4 && gun.index < 10)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public GameObject coinEnd;
    [HideInInspector]
    public Gun gun;

    private GameObject missileBulletPrefab;
    private GameObject missileHitPrefab;
    /// <summary>
    /// Time of the last missile pair from crazyAttack, used to allow one pair per 0.25 s.
    /// </summary>
    private float crazyTime;

    private GameObject zhuanpan;
    private GameObject piranha;
    /// <summary>
    /// Crazy requests sent since the last startCarzy or SetInfo. From the tenth on, FireBullet
    /// fires while still requesting.
    /// </summary>
    private int requestCrazyCount = 0;

    [HideInInspector]
    public List<Game_Fish> piranhaAttackList;

    /// <summary>
    /// 0 for a normal seat and 1 for a seat flipped vertically. It mirrors bullet rotation and the
    /// piranha angles.
    /// </summary>
    private int direction = 0;

    /// <summary>
    /// Result of AutoAimFromServer's search for lockFishID, cleared at the start of every search.
    /// </summary>
    private Game_Fish lockedFish;


    void Awake()
    {
    }
    /// <summary>
    /// Last rotation the aiming methods applied, so the transform is only rewritten when the angle
    /// changes.
    /// </summary>
    private float _cannonAngle = 0;

    // Use this for initialization
    void Start()
    {
        // A seat whose y scale is exactly -1 sits upside down on screen.
        if (player.transform.localScale.y == -1.0f)
        {
            direction = 1;
        }
    }

    /// <summary>
    /// Carries a point seen by the UI camera into world-camera space by way of screen pixels.
    /// Setting z to 10 places the result 10 units in front of the world camera.
    /// </summary>
    public Vector3 UIToWorld(Vector3 _UIpoint)
    {
        Vector3 viewPos = new Vector3();
        viewPos = uiCamera.WorldToScreenPoint(_UIpoint);
        viewPos.z = 10;
        viewPos = worldCamera.ScreenToWorldPoint(viewPos);

        return viewPos;
    }

    /// <summary>
    /// Shots refused for lack of coins. Once there have been more than 10, FireBullet shows the
    /// exit prompt instead of the short message.
    /// </summary>
    private int promptCount = 0;

    /// <summary>
    /// Fish id the server reports as locked by another player; 0 means none. AutoAimFromServer
    /// resets it to 0 when that fish cannot be found.
    /// </summary>
    private int lockFishID = 0;

    /// <summary>
    /// Set while ChangeSpeed(float, float) overrides gun timing. During that time ChangeSpeed(bool)
    /// only records its flag, and SpeedRecover applies it later.
    /// </summary>
    private bool isSkillTime = false;
    // Update is called once per frame
    void Update()
    {
        // Called before the pause checks so the idle animation keeps playing even when firing is
        // stopped.
        AniNormal(gun.gunAnim);
        if (isPauseFire)
        {
            return;
        }
        if (isCutWave)
        {
            uiMatch.ShowIndicator(false);
            return;
        }
        // Npc is false both for human seats and for NPC seats not run here; _Npc tells the two
        // apart.
        if (!Npc)
        {
            if (_Npc)
            {
                // The passive NPC seat only fires at a fish already set, for example through
                // SetCurrentFish, while that fish is active and on screen.
                if (currentFish != null && currentFish.gameObject.activeInHierarchy && currentFish.isViewInCam())
                {
                    npcAutoAim();
                    FireBullet();
                }
                return;
            }
            PlayerUpdate();
            return;
        }
        NpcUpdate();
    }

    private Animation currentAni;
    private Transform currentFirePoint;
    private Transform currentBlastPoint;
    private Vector3 currentAniScale;

    private Vector3 crazyGunScale;

    /// <summary>
    /// Per-frame logic for human seats. Without self it only follows the server lock. For the local
    /// player it resolves the target, fires on dartle, locks on touch, and fires on held input
    /// unless the pointer is over UI.
    /// </summary>
    private void PlayerUpdate()
    {
        if (!self)
        {
            AutoAimFromServer();
            return;
        }
        if (autoLockFish != null)
        {
            currentFish = autoLockFish;
            autoLockFish = null;
        }
        if (currentFish == null)
        {
            // While a tracking skill is on, the same fish type is re-locked, with messages
            // suppressed, on every frame that has no target.
            if (_trackBigFish || _trackFishKing)
            {
                AutoLockFish(gFishType, true);
            }
            else if (autoTrackFish)
            {
                AutoLockFish();
            }
        }
        else if (!currentFish.gameObject.activeInHierarchy)
        {
            currentFish = null;
        }
        // While the dartle skill is on, this fires every frame, and FireBullet's interval check
        // limits the rate.
        if (_dartle)
        {
            FireBullet();
        }


        if ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            TouchLockFish();
        }
        ShowIndicator();      //indicate the target fish
        // A held touch, a held mouse button or Space all count as firing input.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Stationary || Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space))
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                if (UICamera.GetTouch(0).isOverUI)
                {
                    return;
                }
            }
            else
            {
                if (UICamera.isOverUI)
                {
                    return;
                }
            }
            // Any firing input also closes the weapon panel, the seek bar and any open player info
            // panel.
            self.ClickHideWeaponPanel();
            self.ClickHideSeekBar();
            checkOtherInfo();
            // With a target, the cannon aims at it regardless of the pointer. Without one,
            // TouchFire aims at the pointer.
            if (currentFish != null)
            {
                AutoAim();
                FireBullet();
            }
            else
            {
                TouchFire();
            }
        }
        // This runs even without input, so the cannon keeps facing the target or the pointer.
        AutoAim();
    }
    /// <summary>
    /// On a new press, a pending lock is kept if it is still alive and visible; otherwise mFishing
    /// picks the fish under the touch. For a Boss_dasheng, ClickPoint is set only when the touched
    /// part is named "BreakPoint" and the break state is OPEN.
    /// </summary>
    private void TouchLockFish() {
        if (autoLockFish != null)
        {
            if (autoLockFish.IsKilled || !autoLockFish.isViewInCam())
            {
                autoLockFish = null;
            }
        }
        if (autoLockFish == null)
        {
            Transform touchPart;
            currentFish = mFishing.FishWithTouch(out touchPart, currentFish);
            if (currentFish is Boss_dasheng)
            {
                Boss_dasheng temp = currentFish as Boss_dasheng;
                if (touchPart != null && touchPart.name == "BreakPoint" && temp.BreakState == Boss_dasheng.SkillBreakState.OPEN)
                {
                    temp.ClickPoint = touchPart;
                }
                else
                {
                    temp.ClickPoint = null;
                }
            }
        }
    }
    /// <summary>
    /// Drops a killed or off-screen target, then turns toward the target or the pointer.
    /// Vector2.Angle is unsigned (0 to 180) and 90 is subtracted, so the result runs from -90 to
    /// 90: straight up gives 0, right gives -90 and left gives 90.
    /// </summary>
    private void AutoAim()
    {
        if (currentFish != null)
        {
            if (currentFish.IsKilled || !currentFish.isViewInCam())
            {
                currentFish = null;
            }
        }
        Vector2 direction = Vector2.zero;
        ScreenPos = uiCamera.WorldToScreenPoint(this.transform.position);
        if (currentFish != null)
        {
            // The fish goes through the world camera and the cannon through the UI camera. Both
            // end up in screen pixels, so they can be subtracted.
            direction = worldCamera.WorldToScreenPoint(currentFish.GetFishPos()) - ScreenPos;
        }
        else
        {
            direction = Input.mousePosition - ScreenPos;
        }
        float angle = Vector2.Angle(direction, Vector2.right);
        angle = angle - 90;
        if (_cannonAngle != angle)
        {
            _cannonAngle = angle;
            transform.eulerAngles = new Vector3(0, 0, _cannonAngle);
        }
    }

    /// <summary>
    /// Aims like AutoAim but never follows the pointer. When the target has died or left view, an
    /// NPC run here tells the server it released its lock.
    /// </summary>
    private void npcAutoAim()
    {
        if (currentFish != null)
        {
            if (currentFish.IsKilled || !currentFish.isViewInCam())
            {
                if (Npc)
                {
                    mFishing.SendNpcLockFish(Uid, "0", 0);
                }
                currentFish = null;
            }
        }
        Vector2 direction = Vector2.zero;
        ScreenPos = uiCamera.WorldToScreenPoint(this.transform.position);
        if (currentFish != null)
        {
            direction = worldCamera.WorldToScreenPoint(currentFish.GetFishPos()) - ScreenPos;
            float angle = Vector2.Angle(direction, Vector2.right);
            angle = angle - 90;
            if (_cannonAngle != angle)
            {
                _cannonAngle = angle;
                transform.eulerAngles = new Vector3(0, 0, _cannonAngle);
            }
        }
    }

    /// <summary>
    /// Searches mFishing.FishList for lockFishID every frame and points straight at the fish if it
    /// is alive, on screen and active. If the fish is not found, the id is cleared so the search
    /// stops.
    /// </summary>
    private void AutoAimFromServer()
    {
        lockedFish = null;
        if (lockFishID > 0)
        {
			List<Game_Fish> fishList = mFishing.FishList;
            for (int i = 0; i < fishList.Count; i++)
            {
                Game_Fish fish = fishList[i];
                if (fish != null && fish.ID == lockFishID && !fish.IsKilled && fish.isViewInCam() && fish.gameObject.activeInHierarchy)
                {
                    lockedFish = fish;
                    break;
                }
            }
            if (lockedFish != null)
            {
                ScreenPos = uiCamera.WorldToScreenPoint(this.transform.position);
                Vector3 point = worldCamera.WorldToScreenPoint(lockedFish.GetFishPos());
                Vector3 direction = point - ScreenPos;
                float angle = Vector2.Angle(direction, Vector2.right);
                angle = angle - 90;
                // Unlike AutoAim, the rotation is applied every time and _cannonAngle is left as
                // it was.
                transform.eulerAngles = new Vector3(0, 0, angle);
            }
            else
            {
                lockFishID = 0;
            }
        }
    }

    /// <summary>
    /// Places the UI target marker over the current fish in screen pixels, with z flattened to 0.
    /// </summary>
    private void ShowIndicator()
    {
        if (currentFish != null)
        {
            uiMatch.ShowIndicator(true);
            Vector3 pos = worldCamera.WorldToScreenPoint(currentFish.GetFishPos());
            uiMatch.SetIndicatorPos(new Vector3(pos.x, pos.y, 0));
        }
        else
        {
            uiMatch.ShowIndicator(false);
        }
    }

    private void TouchFire()
    {
        //rotate the cannon to aim the position where you touch
        AujustAngle();
        FireBullet();
    }

    /// <summary>
    /// Aims at the pointer. The stored angle is unclamped, but the rotation is clamped to plus or
    /// minus 85, so a computed 88 turns the cannon to 85.
    /// </summary>
    private void AujustAngle()
    {
        Vector3 touch = Input.mousePosition;
        Vector3 direction = touch - ScreenPos;
        float angle = Vector2.Angle(direction, Vector2.right);
        angle = angle - 90;
        if (_cannonAngle != angle)
        {
            _cannonAngle = angle;
            transform.eulerAngles = new Vector3(0, 0, Mathf.Clamp(_cannonAngle, -85, 85));
        }
    }

    /*
     * fire the bullets through the touch
     */
    private void FireBullet()
    {
        // A shot that comes too soon after the last one is dropped silently. For example, with an
        // interval of 0.3 and a last shot 0.2 s ago, nothing fires.
        if (Time.realtimeSinceStartup - mTime < gun.intervalTime)//the interval time of fire
        {
            return;
        }
        // Only the local player's balance is checked, and isSpecial is passed so special guns can
        // follow a different rule.
        if (self!=null && !self.hasEnoughCoin(isSpecial))
        {
            promptCount++;
            if (promptCount > 10)
            {
                mFishing.ExitTip("余额不足，确定退出游戏");
            }
            else
            {
                UIHelper.ShowMessage("余额不足", 1f);//don't have enough coin
            }
            return;
        }
        // With a full gauge and crazy mode off, each attempt asks the server to start crazy mode.
        // Attempts one to nine skip the shot; from the tenth on the shot goes ahead while requests
        // continue.
        if (!(gun.crazy_energy < 1f) && !isCrazy)          //the energy control is full in the crazy mode
        {
            requestCrazyCount++;                        //counting the times of requesting the crazy mode from the sever
            mFishing.SendCrazy(Uid, gun.index);         //check whether in crazy mode
            if (requestCrazyCount < 10)
            {
                return;
            }
        }

        // The Server_Bullet is built and registered first, so it records the same gun and crazy
        // state as the visible bullet.
        Server_Bullet sbullet = sBullet();
        int currentFishID = currentFish != null ? currentFish.ID : 0;   //depends on whether exist locked fish
        if (self)
        {
            // Only the local player reports shots from here.
            mFishing.SendFire(Vector3.zero, currentFishID, sbullet);         //send message to sever that user fire a bullet
        }
        // "-1" is the id for a locally fired bullet and parses to -1 in FiredBullets.
        Game_Bullet bullet = FiredBullets("-1", currentFish);
        bullet.sBullet = sbullet;
        mFishing.AddBullet(bullet);

        // An NPC gauge grows by 0.001 per shot, so a gauge at 0 fills after about 1000 shots.
        if (_Npc && !isCrazy)
        {
            changeCrazyEnergy(gun.crazy_energy + 0.001f);
        }

        // Counts shots at the locked fish. NpcUpdate uses the count to release the fish, and
        // npcLockFish uses it for the wait penalty.
        if (Npc && currentFish != null)
        {
            npcLockBulletCount++;
        }
    }
    void OnDrawGizmos()
    {
    }

    public Game_Bullet FiredBullets(string bulletId)
    {
        return FiredBullets(bulletId, null);
    }
    /*
     * fire the bullets local, not touch by user
     **/
    public Game_Bullet FiredBullets(string bulletId, Game_Fish target)
    {
        // On a client, special guns spend nothing locally. Otherwise the local player pays for
        // every shot fired outside crazy mode.
        if (Global.IsClient)
        {
            if (!isSpecial && self && !isCrazy)
            {
                self.ExpendCoin();
            }
        }
        else
        {
            if (self && !isCrazy)
            {
                self.ExpendCoin();
            }
        }

        // The id "-999" also makes the given target the current fish.
        if (bulletId == "-999")
        {
            currentFish = target;
        }
        AniAttack(gun.gunAnim);
        GameObject gFireEffect = gun.fireEffect;

        // Spawns into _bullet. Crazy shots use the crazy prefabs and fire effect when the gun has
        // them.
        if (!isCrazy)
        {
            NormalBullets(gun);
        }
        else
        {
            CrazyBullets(gun);
            gFireEffect = gun.crazy_fireEffect == null ? gun.fireEffect : gun.crazy_fireEffect;
        }


        // bulletId must be an integer string, or int.Parse throws.
        _bullet.bulletID = int.Parse(bulletId);
        if (gun.speed != 0)
        {
            _bullet.mSpeed = gun.speed;
        }
        _bullet.Gun = this;  //used by missile
        _bullet.Target = target;
        _bullet.Type = gun.index;
        _bullet.soundName = gun.hitAudio;

        // A zero point means no server target, so the mode handlers fall back to
        // Input.mousePosition.
        ModeControl(Vector3.zero);  //called to check if the bomb is spawning a mode?


        //effect
        if (gFireEffect != null)
        {
            GameObject _effect = EffectMananger.SpwanEffect(gFireEffect, UIToWorld(gun.fireEffectPoint.position), Quaternion.Euler(this.transform.localEulerAngles));
            FireEffectReplay(_effect);
        }
        // FireBullet's interval check compares against the time recorded here.
        mTime = Time.realtimeSinceStartup;
        AudioHelper.getInstance().PlayEffectSound(gun.fireAudio, false, 1f);
        return _bullet;
    }
    /// <summary>
    /// Replays another seat's shot from a server array: [0] id, [1] multiple, [2] fire id, [3] gun
    /// type, [4] and [5] viewport target x and y, [6] fish id, [7] client lock id. It matches the
    /// gun, updates the lock, rotates the cannon, and spawns and configures the bullet as
    /// FiredBullets does, but without spending coins.
    /// </summary>
    public void FiredBulletFromServer(JSONObject bullet)
    {
        int bulletType = (int)bullet[3].n;          // the type of the bullet
        string normalized_toPosX = bullet[4].ToString();
        string normalized_toPosY = bullet[5].ToString();
        // Type -1 from another human seat means a crazy launcher thrown toward that viewport
        // point, not a bullet.
        if (bulletType == -1 && !self && !_Npc)
        {
            Vector3 pos = new Vector3(float.Parse(normalized_toPosX), float.Parse(normalized_toPosY), 0);
            Vector3 worldP = uiCamera.ViewportToWorldPoint(pos);
            crazyZhuanpan(worldP);
            return;
        }
        // ChangeGun does nothing during crazy mode or for an unknown type, so the shot may still
        // use the current gun.
        if (bulletType != gun.index)                //change the gun if the bullet type is different from the current gun
        {
            ChangeGun(bulletType);
        }

        // For NPC seats, this message only brings the gun into line.
        if (_Npc)
        {
            return;
        }

        string id = bullet[0].ToString();           //bullet id
        string multiple = bullet[1].ToString();     //the consume of coin for one fire bullet
        int fireCoin = (int)bullet[2].n;            //the fireID,doesn't use
        int fishId = (int)bullet[6].n;              //the locked fish id
        string clientFishIDStr = bullet[7].ToString();
        int clientFishID = 0;
        // A positive client lock id replaces lockFishID and starts a search at once. Otherwise
        // lockedFish keeps the result of the last search.
        if (int.TryParse(clientFishIDStr, out clientFishID) && clientFishID > 0)
        {
            lockFishID = clientFishID;
            AutoAimFromServer();
        }


        Vector3 vec = Vector3.zero;
        // Without a lock, the cannon faces the server point. Its viewport coordinates become
        // screen pixels through the world camera and are compared with the last ScreenPos; (0.5,
        // 1) is the top centre.
        if (lockedFish == null)
        {
            float angle = 0;
            Vector3 toPos = new Vector3(float.Parse(normalized_toPosX), float.Parse(normalized_toPosY), 0);
            vec = worldCamera.ViewportToScreenPoint(toPos);
            Vector3 direction = vec - ScreenPos;            //get the direction
            angle = Vector2.Angle(direction, Vector2.right);    //calculate the angle,we tend to use the slope to get then angle
            angle = angle - 90;

            //变枪口朝向
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }

        AniAttack(gun.gunAnim);
        GameObject gFireEffect = gun.fireEffect;

        if (!isCrazy)
        {
            NormalBullets(gun);
        }
        else
        {
            CrazyBullets(gun);
            gFireEffect = gun.crazy_fireEffect == null ? gun.fireEffect : gun.crazy_fireEffect;
        }

        if (gun.speed != 0)
        {
            _bullet.mSpeed = gun.speed;
        }
        _bullet.bulletID = int.Parse(id);
        _bullet.sBullet = sBullet();
        _bullet.Gun = this;     //used by missile only
        _bullet.Type = gun.index;
        _bullet.soundName = gun.hitAudio;
        //lock a fish
        if (lockedFish != null)
        {
            _bullet.Target = lockedFish;
            currentFish = lockedFish;
        }
        // vec stays zero when a fish is locked, so the handlers fall back to the pointer, and the
        // gas and magic modes then aim at currentFish.
        ModeControl(vec);  //called to check if the bomb is spawning a mode?


        //effect
        if (gFireEffect != null)
        {
            GameObject _effect = EffectMananger.SpwanEffect(gFireEffect, UIToWorld(gun.fireEffectPoint.position), Quaternion.Euler(this.transform.localEulerAngles));
            FireEffectReplay(_effect);
        }
        mTime = Time.realtimeSinceStartup;
        AudioHelper.getInstance().PlayEffectSound(gun.fireAudio, false, 1f);
    }
    /*
     * called when login,new player enter the room where there is bullet exist
     * all the bullet has the similar poperty 
     */
    public void FiredBulletsExist(string bulletId, JSONObject info, bool energy, int playerIndex)
    {
        // info holds [0] id, [1] and [2] start position, [3] rotation value and [4] player index.
        string _bulletId = info[0].ToString();
        int _playIndex = (int)info[4].n;
        int _fromPosX = (int)info[1].n;
        int _fromPosY = (int)info[2].n;
        float _r = (float)info[3].n;
        // Rescales the start point from a 1280 by 738 space to the current screen. On 1920 by
        // 1080, x is multiplied by 1.5 and y by about 1.46.
        float rate_width = Screen.width / 1280f;
        float rate_height = Screen.height / 738f;
        Vector3 pos = worldCamera.ScreenToWorldPoint(new Vector3(_fromPosX * rate_width, _fromPosY * rate_height, 10));
        // 57.29578 equals 180/π, so _r is turned from radians into degrees if it is given in
        // radians.
        float angle = _r * 57.29578f;
        float f = Mathf.Abs(angle);
        Quaternion quaternion;

        // Beyond plus or minus 90, the rotation is the angle plus 180 about z, so 120 gives 300.
        // Otherwise the sign is flipped, so 30 gives -30.
        if (f > 90)
        {
            quaternion = Quaternion.Euler(new Vector3(0, 0, angle)) * Quaternion.Euler(new Vector3(0, 0, 180));
        }
        else
        {
            quaternion = Quaternion.Euler(new Vector3(0, 0, -angle));
        }
        Game_Bullet bullet = gun.bullet.Spawn(pos, quaternion).GetComponent<Game_Bullet>();

    }

    /// <summary>
    /// Gun-specific step after the spawn: gun 7 gas, gun 6 magic, gun 10 Normal06Mode. Guns 5, 8
    /// and 9 call empty handlers, and any other index does nothing. This needs _bullet to be set
    /// already.
    /// </summary>
    private void ModeControl(Vector3 touch)
    {
        switch (gun.index)
        {
            case 0:
                break;
            case 7:
                GasMode(touch);
                break;
            case 5:
                FireMode();
                break;
            case 6:
                MagicMode(touch);
                break;
            case 8:
                LaserMode();
                break;
            case 9:
                FlashMode();
                break;
            case 10:
                Normal06Mode(touch);
                break;
            default:
                break;
        }
    }
    private void NormalMode()
    {

    }

    /// <summary>
    /// Gun 10's bullet is cast to bullet_normal_05, so its prefab must carry that type. The
    /// destination is the server point, or else the pointer, placed 10 units in front of the world
    /// camera.
    /// </summary>
    private void Normal06Mode(Vector3 touch)
    {
        Vector3 touchTemp = Vector3.zero;
        if (touch != Vector3.zero)
        {
            touchTemp = touch;
        }
        else
        {
            touchTemp = Input.mousePosition;
        }

        touchTemp.z = 10;
        Vector3 worldPos = worldCamera.ScreenToWorldPoint(touchTemp);
        (_bullet as bullet_normal_05).targetPos = worldPos;
    }
    /// <summary>
    /// Sends the gas bullet to the pointer or server point, or to the locked fish if there is one.
    /// It moves linearly at gun.speed, because SetSpeedBased treats the value as a speed, and then
    /// calls CircleMode on its bullet_gas.
    /// </summary>
    private void GasMode(Vector3 touch)
    {
        Vector3 touchTemp = Vector3.zero;
        if (touch != Vector3.zero)
        {
            touchTemp = touch;
        }
        else
        {
            touchTemp = Input.mousePosition;
        }

        touchTemp.z = 10;
        Vector3 worldPos = worldCamera.ScreenToWorldPoint(touchTemp);

        if (currentFish != null)
        {
            // The round trip through the screen puts the fish point at the same depth of 10 as a
            // touch point.
            worldPos = worldCamera.WorldToScreenPoint(currentFish.GetFishPos());
            worldPos.z = 10;
            worldPos = worldCamera.ScreenToWorldPoint(worldPos);
        }

        _bullet.transform.DOMove(worldPos, gun.speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(_bullet.GetComponent<bullet_gas>().CircleMode);
    }
    private void FireMode()
    {

    }
    /// <summary>
    /// Works like GasMode, but ends in bullet_magic's CircleMode.
    /// </summary>
    private void MagicMode(Vector3 touch)
    {

        Vector3 touchTemp = Vector3.zero;
        if (touch != Vector3.zero)
        {
            touchTemp = touch;
        }
        else
        {
            touchTemp = Input.mousePosition;
        }

        touchTemp.z = 10;
        Vector3 worldPos = worldCamera.ScreenToWorldPoint(touchTemp);

        if (currentFish != null)
        {
            worldPos = worldCamera.WorldToScreenPoint(currentFish.GetFishPos());
            worldPos.z = 10;
            worldPos = worldCamera.ScreenToWorldPoint(worldPos);
        }

        _bullet.transform.DOMove(worldPos, gun.speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(_bullet.GetComponent<bullet_magic>().CircleMode);
    }
    private void LaserMode()
    {

    }
    private void FlashMode()
    {

    }

    /// <summary>
    /// Stopping first makes a repeated shot restart "attack" from its beginning.
    /// </summary>
    private void AniAttack(Animation _ani)
    {
        if (_ani.isPlaying)
        {
            _ani.Stop();
        }
        _ani.Play("attack");
    }

    /// <summary>
    /// Runs every frame and picks an idle clip when nothing is playing. Gun 8, when its crazy body
    /// is not showing, steps by time since the last shot: with intervalTime 2 and an "attackEnd" of
    /// 0.5 s, it plays "attackLoop" until 1.5 s, "attackEnd" until 2 s, then "normal".
    /// </summary>
    private void AniNormal(Animation _ani)
    {
        if (!_ani.isPlaying)                //normal action
        {
            if (gun.index == 8 && gun.gunAnim != crazyGunAni)
            {
                if (Time.realtimeSinceStartup - mTime < gun.intervalTime - gun.gunAnim["attackEnd"].length)  //ready fire
                {
                    _ani.Play("attackLoop");
                }
                else if (Time.realtimeSinceStartup - mTime < gun.intervalTime)      //fire laser
                {
                    _ani.Play("attackEnd");
                }
                else                            //stop fire
                {
                    _ani.Play("normal");
                }
            }
            else
            {
                _ani.Play("normal");
            }
        }
    }

    /// <summary>
    /// The particle system is found once, on the first call, and cached. Later calls restart that
    /// cached system, and only while it is playing.
    /// </summary>
    private void FireEffectReplay(GameObject _fireEffect)
    {
        if (_effect == null)
        {
            _effect = _fireEffect.GetComponentInChildren<ParticleSystem>();
        }
        if (_effect.isPlaying)
        {
            _effect.Stop();
            _effect.Clear();
            _effect.Play();
        }
    }

    /// <summary>
    /// change gun according to the request from the server
    /// </summary>
    /// <param name="index"></param>
    public void ChangeGun(int index)
    {
        // The gun cannot change during crazy mode, and choosing the current gun does nothing.
        if (isCrazy || gun.index == index)
        {
            return;
        }

        // Guns are built on first use and cached. An index with no weapon info is ignored.
        Gun _gun;
        if (!Guns.TryGetValue(index, out _gun))
        {
            //output the gun
            _gun = getGun(index);
            if (_gun == null)
            {
                return;
            }
            Guns.Add(index, _gun);
        }

        if (self)
        {
            // The new gun's id is tested here, since isSpecial still reads the old gun, so skills
            // close when switching to a special gun and open when switching to a normal one.
            if (index > 4 && index < 10)
            {
                if (self.current_skill_)
                {
                    CloseSkill();
                }
            }
            else
            {
                if (!self.current_skill_)
                {
                    self.SkillState(true);
                }
            }
        }
        // Carries the speed skill across guns: the old gun goes back to its baseline, and the new
        // gun gets 0.75 of its own, so 0.4 s becomes 0.3 s.
        if (_bulletAcceleration)
        {
            gun.intervalTime = gun.originalIntervalTime;
            Guns[index].intervalTime = Guns[index].originalIntervalTime * 0.75f;
        }
        // Only the selected gun's body stays active.
        gun.gunAnim.gameObject.SetActive(false);
        Guns[index].gunAnim.gameObject.SetActive(true);
        gun = Guns[index];
        currentAniScale = gun.gunAnim.transform.localScale;
        // The new gun brings its own gauge, so the crazy effect and fill are redrawn from it.
        SetCrazyEnergy();

        // NPC seats recompute their shot rate and add a pause before firing again.
        if (_Npc)
        {
            npcChangegun();
        }
        // Crystals are only updated when the unit money prints as "1" or "10".
        string unitMoney = mFishing.mUnitMoney.ToString();
        if (!unitMoney.Equals("1") && !unitMoney.Equals("10"))
        {
            return;
        }
        if (isSpecial)
        {
            player.SetCrystalActive(true, gun);
        }
        else
        {
            player.SetCrystalActive(false, gun);
        }
    }
    /*
     * call the controller to change the bullet speed
    */
    public void ChangeSpeed(bool acc)
    {
        // The flag is stored first so SpeedRecover can still apply it after an override ends.
        _bulletAcceleration = acc;
        if (isSkillTime)
        {
            Debug.LogError("Skill Time");
            return;
        }
        if (_bulletAcceleration)
        {
            gun.intervalTime = gun.originalIntervalTime * 0.75f;
        }
        else
        {
            gun.intervalTime = gun.originalIntervalTime;
        }
        // Starts assist skill slot 0, passing 30 and the new state.
        self.assistSkills[0].StartSkill(30f, _bulletAcceleration);
    }

    /// <summary>
    /// Overrides interval and speed until SpeedRecover.
    /// </summary>
    public void ChangeSpeed(float intervalTime, float speed)
    {
        isSkillTime = true;
        gun.intervalTime = intervalTime;
        gun.speed = speed;
    }
    /// <summary>
    /// Ends the override and returns to the baseline interval, or to 0.75 of it if acceleration is
    /// still on, and restores the speed.
    /// </summary>
    public void SpeedRecover()
    {
        isSkillTime = false;
        if (_bulletAcceleration)
        {
            gun.intervalTime = gun.originalIntervalTime * 0.75f;
        }
        else
        {
            gun.intervalTime = gun.originalIntervalTime;
        }
        gun.speed = gun.originalSpeed;
    }

    /*
     * change into circle bomb mode
     */
    public void ShangeDartle(bool dar)
    {
        // While set, PlayerUpdate fires every frame. Assist skill slot 1 is started with 30.
        _dartle = dar;
        self.assistSkills[1].StartSkill(30f, _dartle);
    }

    /*
     * 锁定特定的鱼
     */
    public bool AutoLockFish(Game_Fish.FishType type, bool noMessage = false)
    {
        // Stored so PlayerUpdate can keep re-locking this type while tracking is on.
        gFishType = type;
        List<Game_Fish> fish_list = mFishing.FishList;
        List<Game_Fish> listAutoLockFish = new List<Game_Fish>();
        foreach (var fishInfo in fish_list)                             //filter
        {
            if (fishInfo != null && fishInfo.isViewInCam() && fishInfo.fishType == type)
            {
                listAutoLockFish.Add(fishInfo);
            }
        }

        // With no candidate, an optional message per type is shown, false is returned and the lock
        // is left unchanged.
        if (listAutoLockFish.Count == 0)
        {
            if (!noMessage)
            {
                switch (type)
                {
                    case Game_Fish.FishType.Big:
                        UIHelper.ShowMessage("没有大鱼出现！");//没有大鱼出现
                        break;
                    case Game_Fish.FishType.King:
                        UIHelper.ShowMessage("没有鱼王出现！");//没有鱼王
                        break;
                    default:
                        break;
                }
            }
			return false;
        }
        // Picks the on-screen fish of this type with the highest rate. Ties keep the earliest, and
        // if every rate is 0 the first fish is used.
        if(listAutoLockFish.Count == 1)
        {
            autoLockFish = listAutoLockFish[0];       //if there is only one fish with the choosen type then lock it
        }
        else                                 //if there is more then one, then lock the fish with the highest rate
        {
            int maxRate = 0;
            int index = 0;
            for (int i = 0; i < listAutoLockFish.Count; i++)
            {
                Game_Fish gFish = listAutoLockFish[i];
                FishInfo info = FishDefine.getFishInfo(gFish.fishId);

                int rate = 0;
                // A rate that is not a plain number is read as a range, and its last part is used,
                // so "20-80" gives 80. A part that cannot be parsed leaves the rate at 0.
                if (!Int32.TryParse(info.rate, out rate))
                {
                    string[] arrRate = info.rate.Split('-');
                    if (arrRate.Length > 0)
                    {
                        Int32.TryParse(arrRate[arrRate.Length - 1], out rate);
                    }
                }

                if (rate > maxRate)
                {
                    maxRate = rate;
                    index = i;
                }
            }
            // The lock goes to autoLockFish, and PlayerUpdate takes it into currentFish on its
            // next run.
            autoLockFish = listAutoLockFish[index];
        }
		return true;
    }

    /*
   * track the big fish
   */
    public void trackBigFish(bool big)
    {
        // Turning tracking on tries a lock now; turning it off drops the current fish.
        if (big)
        {

            AutoLockFish(Game_Fish.FishType.Big);

        }
        else
        {
            currentFish = null;
        }
        _trackBigFish = big;
        // Big-fish and king tracking exclude each other. The nested call passes false, so it does
        // not recurse again.
        if (_trackBigFish && _trackFishKing)
        {
            trackFishKing(false);
        }
        // Slot 2 gets 15 when tracking is on and 0 when it is off.
        self.assistSkills[2].StartSkill(_trackBigFish ? 15 : 0, _trackBigFish);
    }

    /*
     * track the fish king
     */
    public void trackFishKing(bool king)
    {
        // Mirrors trackBigFish: turning king tracking on turns big-fish tracking off, and slot 3
        // is used.
        if (king)
        {

            AutoLockFish(Game_Fish.FishType.King);

        }
        else
        {
            currentFish = null;
        }

        _trackFishKing = king;
        
        if (_trackBigFish && _trackFishKing)
        {
            trackBigFish(false);
        }
        self.assistSkills[3].StartSkill(_trackFishKing ? 15 : 0, _trackFishKing);
    }

    public bool IsCutWave
    {
        get
        {
            return isCutWave;
        }
        set
        {
            isCutWave = value;
        }
    }

    public bool IsPauseFire
    {
        get
        {
            return isPauseFire;
        }
        set
        {
            // Setting the same value again is ignored.
            if (isPauseFire == value)
            {
                return;
            }
            isPauseFire = value;
        }
    }

    /// <summary>
    /// Closes every player info panel not at zero scale by playing its scale tween backward.
    /// </summary>
    private void checkOtherInfo()
    {
        for (int i = 0; i < mFishing.mPlayers.Length; i++)
        {
            Player player = mFishing.mPlayers[i].GetComponent<Player>();
            TweenScale info = player.kInfo;
            if (info.transform.localScale != Vector3.zero)
            {
                info.PlayReverse();
            }
        }
    }

    /// <summary>
    /// A full gauge shows the crazy effect, the sight and the crazy body. Below full, they are
    /// hidden only when not crazy, so they stay up while the gauge drains during crazy mode. The
    /// fill always follows crazy_energy.
    /// </summary>
    public void SetCrazyEnergy()
    {
        if (gun.crazy_energy >= 1f) //the energy control is full
        {
            kCrazyEffect.SetActive(true);
            changeSight(true);

            if (!crazyGunAni.gameObject.activeSelf)                      //changd the animation of gun
            {
                ShowCrazyGun();
            }
        }
        else if (!isCrazy)
        {
            kCrazyEffect.SetActive(false);
            changeSight(false);
            if (crazyGunAni.gameObject.activeSelf)
            {
                HideCrazyGun();
            }
        }
        crazyAni.fillAmount = gun.crazy_energy;
    }

    /// <summary>
    /// Ignored during crazy mode, so the drain in waitCarzyEnd is not overwritten.
    /// </summary>
    public void changeCrazyEnergy(float ratio)
    {
        if (isCrazy)
        {
            return;
        }
        gun.crazy_energy = ratio;
        SetCrazyEnergy();
    }

    /// <summary>
    /// An NPC gauge is forced full first so the crazy visuals appear. Resetting requestCrazyCount
    /// lets the next full gauge go through the ten-request cycle again.
    /// </summary>
    public void startCarzy(float duartion)
    {
        if (_Npc && gun.crazy_energy < 1)
        {
            gun.crazy_energy = 1;
            SetCrazyEnergy();
        }
        requestCrazyCount = 0;
        StartCrazyMode(duartion);
        StartCoroutine(waitCarzyEnd(duartion));
    }

    /// <summary>
    /// The gauge drops by deltaTime / time per frame, so a full gauge empties in about time
    /// seconds. In crazyMode 1, a missile pair fires each time it has dropped 0.25 / time since the
    /// last pair, which is every 0.25 s; with time 10 that is every 0.025 of gauge.
    /// </summary>
    private IEnumerator waitCarzyEnd(float time)
    {
        if (self)
        {
            // While crazy, the local player cannot open the gun selector, and the crazy screen
            // effect is on.
            self.button_gun.GetComponent<BoxCollider>().enabled = false;
            mFishing.SetCrazyEffectActive(true);
        }

        float lastEnergy = gun.crazy_energy;
        float delta = 1f / time * 0.25f;

        while (true)
        {
            yield return new WaitForEndOfFrame();
            gun.crazy_energy -= Time.deltaTime / time;
            if (gun.crazy_energy > 0)
            {
                SetCrazyEnergy();
                if (lastEnergy - gun.crazy_energy > delta && gun.crazyMode == 1)
                {
                    lastEnergy = gun.crazy_energy;
                    MissileBullets();
                }
            }
            else
            {
                // At the end, the flags are cleared, the UI is restored, the crazy body is hidden,
                // launcher is released and mode 1's short interval is undone.
                isCrazy = false;
                Crazyid = "0";
                if (self)
                {
                    self.button_gun.GetComponent<BoxCollider>().enabled = true;
                    mFishing.SetCrazyEffectActive(false);
                    mFishing.SceneLighting(false);
                }
                HideCrazyGun();
                kCrazyEffect.SetActive(false);
                launcher = null;

                if (gun.crazyMode == 1)
                {
                    gun.intervalTime = gun.originalIntervalTime;
                }
                yield break;
            }
        }
    }

    /// <summary>
    /// Saves the gun's normal body and points, then points the gun record at the crazy body so
    /// shots leave from its fire points. HideCrazyGun relies on these saved values.
    /// </summary>
    private void ShowCrazyGun()
    {
        currentAni = gun.gunAnim;
        currentFirePoint = gun.firePoint;
        currentBlastPoint = gun.fireEffectPoint;

        crazyGunAni.gameObject.SetActive(true);
        currentAni.gameObject.SetActive(false);
        gun.gunAnim = crazyGunAni;
        gun.firePoint = crazyFirePoint;
        gun.fireEffectPoint = crazyBlastPoint;
    }
    /// <summary>
    /// Reverses ShowCrazyGun and expects it to have run first.
    /// </summary>
    private void HideCrazyGun()
    {
        currentAni.gameObject.SetActive(true);
        crazyGunAni.gameObject.SetActive(false);
        gun.gunAnim = currentAni;
        gun.firePoint = currentFirePoint;
        gun.fireEffectPoint = currentBlastPoint;
    }
    /*
     * shut down the skill when changing the gun into others
     * */
    private void CloseSkill()
    {
        // ChangeGun calls this when the local player moves to a special gun. It turns off all four
        // assist skills and then the skill UI.
        if (_bulletAcceleration)
        {
            ChangeSpeed(false);
        }
        ShangeDartle(false);
        trackBigFish(false);
        trackFishKing(false);
        self.SkillState(false);
    }
    /*
     * 普通子弹
     */
    private void NormalBullets(Gun gun)
    {
        // Spawns at the fire point mapped into world space and rotated by bulletRotation. The hit
        // effect is stored on the bullet as fishNet.
        _bullet = gun.bullet.Spawn(UIToWorld(gun.firePoint.position), bulletRotation()).GetComponent<Game_Bullet>();
        _bullet.fishNet = gun.hit;
    }
    /*
     *狂暴模式下的炮弹
     */
    private void CrazyBullets(Gun gun)
    {
        // Falls back to the normal bullet and hit prefabs when the crazy ones are missing.
        GameObject bullet = gun.crazy_bullet == null ? gun.bullet : gun.crazy_bullet;
        GameObject hit = gun.crazy_hit == null ? gun.hit : gun.crazy_hit;

        _bullet = bullet.Spawn(UIToWorld(gun.firePoint.position), bulletRotation()).GetComponent<Game_Bullet>();
        _bullet.fishNet = hit;
    }
    /// <summary>
    /// 随机选择鱼发射导弹
    /// </summary>
    private void MissileBullets()     //随机选择鱼发射导弹
    {
        // Fires two missiles, both at the current fish if there is one. Otherwise each goes to an
        // independently random on-screen fish, possibly the same one, and nothing fires when no
        // fish is visible.
        int bulletNum = 2;
        Game_Fish[] targets = new Game_Fish[bulletNum];
        targets[0] = currentFish;
        targets[1] = currentFish;
        List<Game_Fish> visibleTargets = new List<Game_Fish>();
        if (targets[0] == null)
        {
            List<Game_Fish> fishList = mFishing.FishList;
            foreach (var fish in fishList)
            {
                if (fish != null && fish.isViewInCam())
                {
                    visibleTargets.Add(fish);
                }
            }
            if (visibleTargets.Count != 0)
            {
                targets[0] = visibleTargets[UnityEngine.Random.Range(0, visibleTargets.Count)];
                targets[1] = visibleTargets[UnityEngine.Random.Range(0, visibleTargets.Count)];
            }
            else
            {
                return;
            }
        }
        for (int i = 0; i < bulletNum; i++)
        {
            Transform point = i == 0 ? crazyMissilePoint1 : crazyMissilePoint2;
            Animation _aniReplay = i == 0 ? crazyMissileAni1 : crazyMissileAni2;
            // Each missile leaves from its own point, plays its own launcher animation and
            // registers its own Server_Bullet.
            Game_Bullet _bullet = missileBulletPrefab.Spawn(UIToWorld(point.position), bulletRotation()).GetComponent<Game_Bullet>();
            _bullet.fishNet = missileHitPrefab;
            _bullet.Target = targets[i];
            _bullet.GetComponent<bullet_missile>().OnStart();
            _bullet.soundName = "sound_missileHit";
            _bullet.sBullet = sBullet();
            AniAttack(_aniReplay);
        }
        AudioHelper.getInstance().PlayEffectSound("sound_missileAttack", true);
    }

    /// <summary>
    /// Rotates the pointer's world offset from the fire point by angle about z and adds the fire
    /// point back, so angle 0 gives the pointer itself. Guns 6 and 7 move there and call
    /// CircleMode; gun 10 stores the point as targetPos.
    /// </summary>
    private void CrazyMode(Gun gun, Game_Bullet bullet, float angle)
    {
        Vector3 touch = Input.mousePosition;
        touch.z = 10;
        Vector3 worldPos = worldCamera.ScreenToWorldPoint(touch);
        Vector3 dire = Quaternion.Euler(0, 0, angle) * (worldPos - UIToWorld(gun.firePoint.position)) + UIToWorld(gun.firePoint.position);
        if (gun.index == 6)
        {
            bullet.transform.DOMove(dire, gun.speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(bullet.GetComponent<bullet_magic>().CircleMode);
        }
        else if (gun.index == 7)
        {
            bullet.transform.DOMove(dire, gun.speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(bullet.GetComponent<bullet_gas>().CircleMode);
        }
        else if (gun.index == 10)
        {
            bullet.GetComponent<bullet_normal_05>().targetPos = dire;
        }
    }

    /// <summary>
    /// Each call makes a new record of the gun state for the server and registers it with mFishing.
    /// </summary>
    public Server_Bullet sBullet()
    {
        Server_Bullet bullet = new Server_Bullet();
        bullet.Type = gun.index;
        bullet.isCrazy = isCrazy;
        bullet.Crazyid = Crazyid;
        bullet.uid = Uid;
        bullet.Multiple = Multiple;
        bullet.Npc = Npc;
        bullet.Deleted = false;
        mFishing.AddBullet(bullet);
        return bullet;
    }

    /// <summary>
    /// Picks a random on-screen fish into autoLockFish. With none visible, the lock is left as it
    /// was.
    /// </summary>
    public void AutoLockFish()
    {
        List<Game_Fish> fish_list = mFishing.FishList;
        List<Game_Fish> temp_list = new List<Game_Fish>();
        foreach (var fishInfo in fish_list)
        {
            if (fishInfo != null && fishInfo.isViewInCam())
            {
                temp_list.Add(fishInfo);
            }
        }
        if (temp_list.Count != 0)
        {
            int randomIndex = 0;
            System.Random rd = new System.Random();
            randomIndex = rd.Next(temp_list.Count);
            autoLockFish = temp_list[randomIndex];
        }
    }
    /// <summary>
    /// When set, PlayerUpdate picks a new random fish each time it has none.
    /// </summary>
    private bool autoTrackFish = false;
    public void LockFish()
    {
        autoTrackFish = true;
        AutoLockFish();
    }
    /// <summary>
    /// Clears both the pending and the current target and stops random tracking. The type-tracking
    /// flags are left as they are.
    /// </summary>
    public void CanelLockFish()
    {
        autoLockFish = null;
        currentFish = null;
        autoTrackFish = false;
    }

    public int GetGunType()
    {
        return gun.index;
    }

    private int gunTypeBig = 0;
    /// <summary>
    /// The setter ignores negatives and unchanged values. SetInfo writes the field directly and can
    /// set it to -1.
    /// </summary>
    public int GunTypeBig
    {
        get
        {
            return gunTypeBig;
        }
        set
        {
            if (gunTypeBig == value || value < 0)
            {
                return;
            }
            gunTypeBig = value;
        }
    }

    /// <summary>
    /// Static, so every Game_Gun shares it; SetNpcInfo sets it last. It is the percentage of a
    /// minute's shots an NPC spends on one fish.
    /// </summary>
    private static int capture = 0;
    /// <summary>
    /// Shots per minute at the gun's interval, so 0.5 s gives 120.
    /// </summary>
    private int minuteBulletCount;
    private int npcLockBulletCount = 0;
    /// <summary>
    /// Seconds an NPC waits before firing again. Gun changes and target switches add to it.
    /// </summary>
    private float waitTime = 0;
    /// <summary>
    /// Static as well, and shared by every instance.
    /// </summary>
    private static float changeFishTime1 = 0;
    private static float changeFishTime2 = 0;
    private static float changeGunTime1 = 0;
    private static float changeGunTime2 = 0;

    private float npcMultiple = 0f;
    private bool isSendMsg = false;
    /// <summary>
    /// While a wait is running, and not in crazy mode, this sends one unlock. When the wait ends,
    /// it sends the lock again.
    /// </summary>
    private void NpcUpdate()
    {
        if (waitTime > 0 && !isCrazy)
        {
            waitTime -= Time.deltaTime;
            if (!isSendMsg)
            {
                mFishing.SendNpcLockFish(Uid, "0", 0);
                isSendMsg = true;
            }
            return;
        }
        else
        {
            if (isSendMsg)
            {
                if (currentFish != null)
                {
                    mFishing.SendNpcLockFish(Uid, currentFish.name, 1);
                }
                isSendMsg = false;
            }
        }
        // Aims, picks a fish if there is none, or fires at the current one.
        npcAutoAim();
        if (currentFish == null)
        {
            currentFish = npcLockFish();
            if (currentFish != null)
            {
                mFishing.SendNpcLockFish(Uid, currentFish.name, 1);
            }
        }
        else
        {
            // A deactivated fish is released, but this frame's FireBullet still runs.
            if (!currentFish.gameObject.activeInHierarchy)
            {
                currentFish = null;
                mFishing.SendNpcLockFish(Uid, "0", 0);
            }

            FireBullet();
            // Releases the fish after more than minuteBulletCount * capture / 100 locked shots.
            // With 120 and 25 the limit is about 30, because the product is truncated to an int.
            if (npcLockBulletCount > (int)(minuteBulletCount * capture * 0.01f))
            {
                currentFish = null;
                mFishing.SendNpcLockFish(Uid, "0", 0);
                npcLockBulletCount = 0;
            }
        }
    }
    /// <summary>
    /// Picks a random on-screen fish. Each pick adds npcMultiple seconds of wait per shot fired at
    /// the previous fish and then resets the count, so 0.1 and 30 shots add 3 s.
    /// </summary>
    private Game_Fish npcLockFish()
    {
        List<Game_Fish> fish_list = mFishing.FishList;
        List<Game_Fish> temp_list = new List<Game_Fish>();
        foreach (var fishInfo in fish_list)
        {
            if (fishInfo != null && fishInfo.isViewInCam())
            {
                temp_list.Add(fishInfo);
            }
        }
        if (temp_list.Count == 0)
        {
            return null;
        }

        int fishIndex = UnityEngine.Random.Range(0, temp_list.Count);
        autoLockFish = temp_list[fishIndex];

        float extraTime = npcMultiple * npcLockBulletCount;
        waitTime += extraTime;
        npcLockBulletCount = 0;
        return autoLockFish;
    }

    /// <summary>
    /// Charges the same wait as npcLockFish when a fish is set from outside. Passing null clears
    /// the target with no charge.
    /// </summary>
    public void SetCurrentFish(Game_Fish fish)
    {
        currentFish = fish;
        if (currentFish != null)
        {
            waitTime += npcMultiple * npcLockBulletCount;
            npcLockBulletCount = 0;
        }
    }

    /// <summary>
    /// Adds a random pause between changeGunTime1 and changeGunTime2.
    /// </summary>
    private void npcChangegun()
    {
        minuteBulletCount = (int)(60 / gun.intervalTime);
        float changeTime = UnityEngine.Random.Range(changeGunTime1, changeGunTime2);
        waitTime += changeTime;
    }

    /// <summary>
    /// Loads NPC tuning into static fields shared by all guns. gun must already be set, since its
    /// interval divides 60.
    /// </summary>
    public void SetNpcInfo()
    {
        NpcInfo info = FishDefine.LoadNpcInfo();
        capture = info.capture;
        npcMultiple = info.multiple;
        changeFishTime1 = info.changeFishTime1;
        changeFishTime2 = info.changeFishTime2;
        changeGunTime1 = info.changeGunTime1;
        changeGunTime2 = info.changeGunTime2;
        minuteBulletCount = (int)(60 / gun.intervalTime);
    }

    /// <summary>
    /// Must run before anything else: it builds the first gun and fetches the cameras and the crazy
    /// parts. For an unknown id it returns early and leaves the rest unset.
    /// </summary>
    public void Init(int id)
    {
        Guns = new Dictionary<int, Gun>();
        gun = getGun(id);
        if (gun == null)
        {
            return;
        }
        Guns.Add(id, gun);
        uiMatch = FKBY_Singleton<UI_Match>.Instance;
        uiCamera = UICamera.mainCamera;
        worldCamera = Camera.main;
        ScreenPos = uiCamera.WorldToScreenPoint(this.transform.position);

        // Relies on child order: the first Animation is the crazy body, the next two are the
        // missile launchers.
        Animation[] aniAll = transform.Find("kuan bao pao").GetComponentsInChildren<Animation>();
        crazyGunAni = aniAll[0];
        crazyMissileAni1 = aniAll[1];
        crazyMissileAni2 = aniAll[2];
        crazyFirePoint = transform.Find("kuan bao pao/FirePoint");
        crazyBlastPoint = transform.Find("kuan bao pao/FireEffectPoint");
        crazyMissilePoint1 = transform.Find("kuan bao pao/missilePoint1");
        crazyMissilePoint2 = transform.Find("kuan bao pao/missilePoint2");


        missileBulletPrefab = PoolDefine.getPrefab("missile_bullet");
        missileHitPrefab = PoolDefine.getPrefab("missile_hit");
        zhuanpan = PoolDefine.getPrefab("crazy_zhuanpan");
        crazyGunScale = crazyGunAni.transform.localScale;
        piranha = PoolDefine.getPrefab("piranha_bullet");
    }

    /// <summary>
    /// Sets gunTypeBig by range: below 11 gives -1, 11 to 15 gives 0, 16 to 20 gives 1, 21 to 25
    /// gives 3, so 18 gives 1. Above 25 it is left unchanged. Npc is set first so ChangeGun runs
    /// the NPC logic, and a cannonType of 0 skips the change.
    /// </summary>
    public void SetInfo(bool npc, string uid, int cannonType)
    {
        Npc = npc;
        Uid = uid;
        requestCrazyCount = 0;
        if (cannonType < 11)
        {
            gunTypeBig = -1;
        }
        else if (cannonType >= 11 && cannonType <= 15)
        {
            gunTypeBig = 0;
        }
        else if (cannonType >= 16 && cannonType <= 20)
        {
            gunTypeBig = 1;
        }
        else if (cannonType >= 21 && cannonType <= 25)
        {
            gunTypeBig = 3;
        }
        if (cannonType != 0)
        {
            ChangeGun(cannonType);
        }
        if (npc)
        {
            SetNpcInfo();
        }
    }
    GameObject launcher;
    /// <summary>
    /// Spawns the launcher at the cannon and moves it at 1 unit per second, because SetSpeedBased
    /// treats the duration as a speed, then starts it with this gun. It stays in launcher until
    /// crazy mode ends.
    /// </summary>
    private void crazyZhuanpan(Vector3 toPos)
    {
        launcher = zhuanpan.Spawn(this.transform.position);
        launcher.transform.DOMove(toPos, 1).SetSpeedBased().OnComplete(() =>
        {
            launcher.GetComponent<crazy_launcher>().OnStart(this);
        });

    }



    /// <summary>
    /// Local player only. Crazy mode 3 uses the "ui_zhuanpan" sight at pixel size; otherwise that
    /// sprite is swapped back to "mouseSight" at 80 by 80.
    /// </summary>
    private void changeSight(bool crazy = false)
    {
        if (self)
        {
            UISprite sprite = uiMatch.mouseSight.GetComponent<UISprite>();
            if (crazy && gun.crazyMode == 3)
            {
                sprite.spriteName = "ui_zhuanpan";
                sprite.MakePixelPerfect();
            }
            else
            {
                if (sprite.spriteName.Equals("ui_zhuanpan"))
                {
                    sprite.spriteName = "mouseSight";
                    sprite.width = 80;
                    sprite.height = 80;
                }
            }
        }
    }

    /// <summary>
    /// Mode 1 cuts the interval to 0.2 of the baseline, so 0.5 s becomes 0.1 s. Mode 2 starts the
    /// piranha coroutine by name. Mode 3 throws a launcher toward the pointer for the local player,
    /// or for an NPC toward a random viewport point in 0.1 to 0.9 by 0.2 to 0.9, and sends that
    /// point to the server.
    /// </summary>
    private void StartCrazyMode(float duartion)
    {
        if (gun.crazyMode == 1)
        {
            gun.intervalTime = gun.originalIntervalTime * 0.2f;
        }
        else if (gun.crazyMode == 2)
        {
            piranhaAttackList = new List<Game_Fish>();
            StartCoroutine("_crazyMode2");
        }
        else if (gun.crazyMode == 3)
        {
            if (self)
            {
                changeSight(false);
                Vector2 normalized = Input.mousePosition;
                Vector3 point = uiCamera.ScreenToWorldPoint(normalized);
                crazyZhuanpan(point);
                mFishing.SendCrazyZhuanPan(uiCamera.ScreenToViewportPoint(normalized), this);
            }
            else if (Npc)
            {
                Vector2 normalized = new Vector2(UnityEngine.Random.Range(0.1f, 0.9f), UnityEngine.Random.Range(0.2f, 0.9f));
                Vector3 point = uiCamera.ViewportToWorldPoint(normalized);
                crazyZhuanpan(point);
                mFishing.SendCrazyZhuanPan(normalized, this);
            }
        }
    }

    /// <summary>
    /// Mode 1 helper that allows one missile pair per 0.25 s.
    /// </summary>
    private void crazyAttack(GameObject gBullet, GameObject gHit)
    {
        if (gun.crazyMode == 1 && Time.realtimeSinceStartup - crazyTime > 0.25f)
        {
            MissileBullets();
            crazyTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Fires six piranha bullets, one every 0.25 s, 30 degrees apart. A normal seat starts from 90
    /// and fires at 60, 30, 0, -30, -60 and -90; a flipped seat starts from -90 and fires at -120
    /// through -270.
    /// </summary>
    private IEnumerator _crazyMode2()
    {
        int count = 6;
        float delay = 0.25f;
        float initAngle = direction == 0 ? 90 : -90;
        float angle = 180f / count;
        while (count > 0)
        {
            yield return new WaitForSeconds(delay);
            Vector3 euler = new Vector3(0, 0, initAngle -= angle);
            Vector3 pos = uiCamera.WorldToScreenPoint(this.transform.position);
            // Each one spawns at the cannon's screen position, brought into the world camera at
            // depth 1.
            pos.z = 1;
            pos = worldCamera.ScreenToWorldPoint(pos);

            bullet_piranha bulletPiranha = piranha.Spawn(pos, Quaternion.Euler(euler)).GetComponent<bullet_piranha>();
            bulletPiranha.OnStart(0.5f, 8f, this);
            count -= 1;
        }
    }

    /// <summary>
    /// Builds a Gun from weapon info and returns null for an unknown index. It clones the body
    /// under this object and copies the prefab's local transform. It loads pooled prefabs named by
    /// index plus suffix, so gun 7 uses "7bullet", "7blast_crazy" and so on, and it finds FirePoint
    /// and FireEffectPoint.
    /// </summary>
    private Gun getGun(int index)
    {
        WeaponInfo info = WeaponDefine.getWeaponInfo(index);
        if (info == null)
        {
            return null;
        }
        GameObject gunObject = info.gunObj;

        GameObject gun = Instantiate(gunObject) as GameObject;
        gun.transform.parent = transform;
        gun.transform.localPosition = gunObject.transform.localPosition;
        gun.transform.localEulerAngles = gunObject.transform.localEulerAngles;
        gun.transform.localScale = gunObject.transform.localScale;

        Gun temp = new Gun();
        temp.index = index;
        temp.bullet = PoolDefine.getPrefab(index + "bullet");
        temp.crazy_bullet = PoolDefine.getPrefab(index + "bullet_crazy");
        temp.fireEffect = PoolDefine.getPrefab(index + "blast");
        temp.crazy_fireEffect = PoolDefine.getPrefab(index + "blast_crazy");
        temp.hit = PoolDefine.getPrefab(index + "hit");
        temp.crazy_hit = PoolDefine.getPrefab(index + "hit_crazy");
        temp.gunAnim = gun.GetComponent<Animation>();
        temp.firePoint = gun.transform.FindChild("FirePoint");
        temp.fireEffectPoint = gun.transform.FindChild("FireEffectPoint");
        temp.intervalTime = info.interval;
        temp.originalIntervalTime = info.interval;
        temp.speed = info.speed;
        temp.originalSpeed = info.speed;
        temp.fireAudio = info.fireAudio;
        temp.hitAudio = info.hitAudio;
        temp.crazyMode = info.crazyMode;

        // Guns 5 to 9 read crytalNum from propMap keys 2083 to 2087 in order. A missing key or any
        // other gun gives 0.
        Dictionary<int, int> propMap = mFishing.propMap;
        if (temp.index == 5)
        {
            if (propMap.ContainsKey(2083))
            {
                temp.crytalNum = propMap[2083];
            }
            else
            {
                temp.crytalNum = 0;
            }
        }
        else if (temp.index == 6)
        {
            if (propMap.ContainsKey(2084))
            {
                temp.crytalNum = propMap[2084];
            }
            else
            {
                temp.crytalNum = 0;
            }
        }
        else if (temp.index == 7)
        {
            if (propMap.ContainsKey(2085))
            {
                temp.crytalNum = propMap[2085];
            }
            else
            {
                temp.crytalNum = 0;
            }
        }
        else if (temp.index == 8)
        {
            if (propMap.ContainsKey(2086))
            {
                temp.crytalNum = propMap[2086];
            }
            else
            {
                temp.crytalNum = 0;
            }
        }
        else if (temp.index == 9)
        {
            if (propMap.ContainsKey(2087))
            {
                temp.crytalNum = propMap[2087];
            }
            else
            {
                temp.crytalNum = 0;
            }
        }
        else
        {
            temp.crytalNum = 0;
        }

        return temp;
    }

    /// <summary>
    /// Follows the cannon's rotation, but for a flipped seat mirrors z across the vertical: 30
    /// becomes 150, and a negative z becomes -(180 + z).
    /// </summary>
    private Quaternion bulletRotation()
    {

        Vector3 angles = transform.eulerAngles;

        //子弹的方向只和固定的方位有关，不随着炮弹的上下颠倒而发生变化
        if (direction == 1)
        {
            //逆时针的时候 angels 是-
            if (angles.z < 0)
            {
                angles.z = -(180 + angles.z);
            }
            else
            {
                angles.z = 180 - angles.z;
            }
        }
        return Quaternion.Euler(angles);

    }
}
