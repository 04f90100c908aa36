/*
 * Runs one pooled fish. Awake caches its sphere colliders, renderer and material. init then spawns
 * one pooled 2D circle collider per sphere collider under the main camera and binds the fish to
 * its Cutscene, and Update lays each sphere collider onto its circle collider at the camera's near
 * plane every frame. AniControl reacts to hits, while FishDead and Delete shrink the fish to zero
 * and finish in DestroyObject, which returns colliders and fish to their pools and resets them for
 * reuse. Once Activate supplies farm data, a second part tracks power, hunger and maturity and
 * runs a StateMachine from Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Altelix.Debuger;
using System;
using DG.Tweening;

public class Game_Fish : MonoBehaviour
{
    public int ID { get; set; }
    /// <summary>
    /// Raised from FishDead, Delete and TriggerDead, and from DestroyObject only while IsKilled is
    /// still false, so a fish killed through FishDead or Delete does not raise it a second time
    /// when recycled.
    /// </summary>
    public Action OnDead = null;
	private const float BaseTime = 1f;
    public Vector3 ScreenPos
    {
        get; set;
    }
    public FishKind fishKind = FishKind.Normal;
    public FishType fishType = FishType.Normal;
    public int fishId;
    public Renderer renderer;
    private GameObject criclePrefab;
    /// <summary>
    /// Index i of circleColliders pairs with sphere collider i; Set2DColliders depends on that
    /// pairing, so both arrays keep the same length.
    /// </summary>
    private SphereCollider[] sphereColliders;
    private CircleCollider2D[] circleColliders;
    public Camera MainCamera;
    private Animator ani;
    private Cutscene cutscene;
    public CutsceneController cc;  
	public int TypeID;
	public	int	PathID;
    private ForceField _forceField;
	/// <summary>
	/// Searches inactive children too, since OnEnable and StartSkillGuiChengXiang switch the force
	/// field off; a null result is not cached, so a fish without one repeats the search on each
	/// access.
	/// </summary>
	public ForceField ForceField 
	{ 
		get 
		{ 
            if (null == _forceField)
            {
				_forceField = this.gameObject.GetComponentInChildren<ForceField>(true);
            }
			return _forceField; 
		}
	}
	public	bool	IsClient;
	private	float	mTime;
	public	bool	IsKilled;
    /// <summary>
    /// Decides how death ends: true removes only this fish, false stops the controller and removes
    /// the whole cutscene; DestroyObject sets it back to true for the next spawn.
    /// </summary>
    bool IsArray = true;
    /// <summary>
    /// Scale saved by SetVisiable(false); zero means nothing was saved, and SetVisiable(true) then
    /// leaves the scale alone.
    /// </summary>
    Vector3 localScale = Vector3.zero;
    /// <summary>
    /// Edge colour read in Awake, put back by changeEdgeColor after a hit flash and by
    /// DestroyObject on the "hetun" child.
    /// </summary>
    Color startColor;
    [HideInInspector]
    public bool isLoop;
    private Transform sphereTransform;
    private Material initMat;
    /// <summary>
    /// With no sphere colliders, sphereTransform falls back to the fish's own transform and
    /// circleColliders is empty, so no 2D colliders are ever spawned for it.
    /// </summary>
    void Awake()
    {
        sphereColliders = GetComponentsInChildren<SphereCollider>();
        if (sphereColliders != null && sphereColliders.Length > 0)
        {
            sphereTransform = sphereColliders[0].transform;
            foreach (SphereCollider sp in sphereColliders)
            {
                sp.enabled = true;
            }
        }
        else
        {
            sphereTransform = transform;
        }
        circleColliders = new CircleCollider2D[sphereColliders.Length];
        criclePrefab = PoolDefine.getPrefab("FishCollider");
        ani = gameObject.GetComponent<Animator>();
        if (null == renderer)
        {
            renderer = GetComponentInChildren<Renderer>(true);
        }
        initMat = renderer.material;

		// The edge colour is read only when the shader has that property; otherwise startColor
		// keeps its default value.
		if (renderer.material.HasProperty("_EdgeColor"))
		{			
			startColor = renderer.material.GetColor("_EdgeColor");
		}
    }
    /// <summary>
    /// cutscene is only set by initCutscene, so the loop settings apply only when init ran before
    /// Start; the state machine starts in FishNormalState but is only updated after Activate gives
    /// the fish data.
    /// </summary>
    void Start()
    {
     
        if (null != cutscene && isLoop)
        {
            cutscene.loop = true;
            cutscene.loopCount = 0;
            cutscene.resetOnStop = true;
        }
        m_StateMachine = new StateMachine(this);
        m_StateMachine.SetCurrentState(FishNormalState.Instance);     
    }
    public virtual void OnEnable()
    {       
        // The cached camera is refreshed each time the object is enabled, and the force field
        // starts hidden until StartSkillGuiChengXiang shows it.
        MainCamera = Camera.main;
        if (null != ForceField)
            ForceField.gameObject.SetActive(false);		
    }
    /// <summary>
    /// Tags the fish and puts its collider object on the Fish layer, which FishDead, Delete and
    /// DestroyObject undo; registers a boss with Global, then spawns the 2D colliders and binds the
    /// cutscene.
    /// </summary>
    public void init()
    {
        tag = "Fish";
        sphereTransform.gameObject.layer = LayerMask.NameToLayer("Fish");
        if (fishKind == FishKind.Boss)
        {
            Global.instance.BossCome(this);
        }
        MainCamera = Camera.main;		
        initCircleColliders();
        initCutscene();
    }
	
    /// <summary>
    /// Each collider is parented to the main camera, starts at (0, -2000, 0) until the next
    /// Set2DColliders moves it over the fish, and points back to this fish through
    /// Game_FishCollider.
    /// </summary>
    public void initCircleColliders()
    {
        for (int i = 0; i < circleColliders.Length; i++)
        {
            GameObject go = ObjectPool.Spawn(criclePrefab, MainCamera.transform);
            go.name = name;
            go.tag = "Fish";
            go.transform.position = new Vector3(0, -2000, 0);
            go.GetComponent<Game_FishCollider>().gFish = this;
            circleColliders.SetValue(go.GetComponent<CircleCollider2D>(), i);
        }
    }
    /// <summary>
    /// Searches this object and its parents for a Cutscene; if none is found it checks the
    /// grandparent directly, and on that path tags, IsArray and cc are left as they were.
    /// </summary>
    void initCutscene()
    {
        cutscene = gameObject.GetComponentInParent<Cutscene>();
        if (null == cutscene)
        {
            Transform father = transform.parent;
            if (null != father && null != father.parent)
            {
                cutscene = father.parent.GetComponent<Cutscene>();
            }
        }
        else
        {
            // More than one CutsceneAction tags the cutscene FishArray and makes IsArray true; a
            // single action tags it FishSolo and makes IsArray false.
            if (cutscene.GetComponentsInChildren<CutsceneAction>().Length > 1)
            {
                cutscene.gameObject.tag = "FishArray";
            }
            else{
                cutscene.gameObject.tag = "FishSolo";
            }
            if(cutscene.transform.tag.Equals("FishArray")){
                IsArray = true;
            }
            else { IsArray = false; }

            // Only a root cutscene gets a CutsceneController, added and loaded if missing, and
            // this fish registers with it; a nested cutscene forces IsArray to true, so cc may
            // stay null without being needed on death.
            if (null == cutscene.transform.parent)
            {
                cc = cutscene.GetComponent<CutsceneController>();
               if (!cc)
                {
                    cc = cutscene.gameObject.AddComponent<CutsceneController>();
                    cc.Load();
                }
                cc.AddFish(this);
                cutscene.loop = false;
            }
            else 
            {
                IsArray = true;
            }
        }
    }
   
    /// <summary>
    /// When effects are off globally, hides every particle object under the fish, but only for the
    /// fish ids listed.
    /// </summary>
    void CheckEffectSwitch()
    {
        if (!Global.Effect)
        {  
            if (fishId == 16 || fishId == 19 || fishId == 25)
            {
                ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem p in ps)
                {
                    p.gameObject.SetActive(false);
                }
            }
        }
    }
    public void setFishId(int fishid)
    {
        fishId = fishid;
    }
    /// <summary>
    /// Goes through screen space: the main camera gives screen pixels, z is cleared, and the UI
    /// camera maps that back to a point in UI world space.
    /// </summary>
    Vector3 WorldToUI(Vector3 _worldPoint)
    {
        Vector3 uiWorldPoint = MainCamera.WorldToScreenPoint(_worldPoint);
        uiWorldPoint.z = 0;
        uiWorldPoint = UICamera.mainCamera.ScreenToWorldPoint(uiWorldPoint);
        return uiWorldPoint;
    }
    /// <summary>
    /// Boss handling runs first, then the edge turns red for 0.5 s, and on some calls the hit
    /// animation and kind reaction follow.
    /// </summary>
    public void AniControl(bool immediately = false)
    {   
        BossHit();
        if (renderer.material.HasProperty("_EdgeColor"))
        {
				Color defEdge = renderer.material.GetColor("_EdgeColor");  
		
			// Skipping when the edge is already red keeps a pending changeEdgeColor from being
			// scheduled again by rapid hits.
			if (defEdge != Color.red)
			{
			    renderer.material.SetColor("_EdgeColor", Color.red);
                Invoke("changeEdgeColor", 0.5f);
			}
        }
        // Random.value lies in [0, 1], so only about 30% of calls, those above 0.7, reach the
        // animation and FishKindHit.
        float random = UnityEngine.Random.value;		
        if (random > 0.7f)
        { 
            if (null == ani)
            {
                ani = gameObject.GetComponent<Animator>();
                Debuger.LogWarning("Fish ID: "+this.ID);
            }
            // The trigger is set only when no transition is under way and the current state is not
            // already hit, so a running hit animation is not restarted.
            if (ani.GetNextAnimatorStateInfo(0).normalizedTime == 0)
            {
                if (!ani.GetCurrentAnimatorStateInfo(0).IsName("hit"))
                {                  
                    AniSetTrigger(ani, "trigger");
                   
                }
            }
            FishKindHit();     
        } 
    }

    public void changeEdgeColor()
    {
        renderer.material.SetColor("_EdgeColor", startColor);        
    }
    /// <summary>
    /// The IsKilled guard makes repeat calls do nothing; OnDead is raised before any animation, and
    /// an inactive fish is recycled at once without the die animation or coin sound.
    /// </summary>
    public void FishDead()
    {     
        if (IsKilled)
        {
          return;
        }
        // Clearing the tag makes OnTriggerEnter ignore any further contacts on this fish.
        tag = "Untagged";
        sphereTransform.gameObject.layer = 0;
        IsKilled = true;
        RecycleColliders();
        if (OnDead != null)
            OnDead.Invoke();

        if (!gameObject.activeInHierarchy)
        {
            DestroyObject(gameObject);
            return;
        }
        AniSetBool(ani, "die", true);
        FishKindDie();
        // Both paths wait the die clip's length, then shrink over 0.5 s; with a 1.2 s clip the
        // shrink starts at 1.2 s and ends at 1.7 s. Group fish recycle themselves and are
        // unparented at once, while a solo fish stops its controller.
        if (IsArray)
        {
            transform.DOScale(Vector3.zero, 0.5f).SetDelay(GetClipLength(ani, "die")).SetEase(Ease.Linear).OnComplete(() =>
            {
                DestroyObject(gameObject);  
            });
            transform.parent = null;
        }
        else
        {
            transform.DOScale(Vector3.zero, 0.5f).SetDelay(GetClipLength(ani, "die")).SetEase(Ease.Linear).OnComplete(() =>
                {
                    DestroyObject(cutscene.gameObject);
                });
            cc.CutsceneStop();
      
        }
        AudioHelper.getInstance().PlayOnClickAudio("coinDrop");
    }   
    /// <summary>
    /// Removes the fish like FishDead but without the die bool or coin sound; its colliders are
    /// returned only when DestroyObject runs at the end of the tween.
    /// </summary>
    public void Delete()
    {
        tag = "Untagged";
        sphereTransform.gameObject.layer = 0;
        IsKilled = true;
        if (OnDead != null)
            OnDead.Invoke();
   
        FishKindDie();
		// After the bar item is destroyed, the farm is told the current fish space so its
		// listeners match the removal.
		if(_barItem != null)
		{
			NGUITools.Destroy(_barItem);
            FishingFarmMaster.TriggerFarmFishChanged( GameEngine.Instance.GetFishSpace() );
		}
        if (IsArray)
        {
            transform.DOScale(Vector3.zero, 0.5f).SetDelay(GetClipLength(ani, "die")).SetEase(Ease.Linear).OnComplete(() =>
                {
                    DestroyObject(gameObject);
                });
            transform.parent = null;
        }
        else
        {
            transform.DOScale(Vector3.zero, 0.5f).SetDelay(GetClipLength(ani, "die")).SetEase(Ease.Linear).OnComplete(() =>
                {
                    DestroyObject(cutscene.gameObject);
                });
            cc.CutsceneStop();            
        }
       
    }
    /// <summary>
    /// Raises OnDead without setting IsKilled, so a later DestroyObject, with IsKilled still false,
    /// raises it again.
    /// </summary>
    public void TriggerDead()
    {
        if (OnDead != null)
            OnDead.Invoke();
    }
    /// <summary>
    /// Looks for a clip by exact name; when none matches it returns 1 second, which then becomes
    /// the shrink delay in FishDead and Delete.
    /// </summary>
    public float GetClipLength(Animator ani, string name)
    {
        RuntimeAnimatorController rac = ani.runtimeAnimatorController;
        for (int i = 0; i < rac.animationClips.Length; ++i)
        {
            AnimationClip ac = rac.animationClips[i];
            if (ac.name.Equals(name))
            {
                return ac.length;
            }
        }
        return 1f;
    }
    /// <summary>
    /// A name not among the animator's parameters is ignored; fish id 34 also sets the trigger on
    /// the Boss_shuimu effect animator, so a fish with that id must be a Boss_shuimu or the cast
    /// gives null.
    /// </summary>
    public void AniSetTrigger(Animator _ani, string _name)
    {
        bool isTriggerExit = false;
        AnimatorControllerParameter[] acps = _ani.parameters;
        foreach (AnimatorControllerParameter ac in acps)
        {
            if (ac.name == _name)
            {
                isTriggerExit = true;
                break;
            }
        }
        if (!isTriggerExit)
        {
            return;
        }
        _ani.SetTrigger(_name);
        if (fishId == 34)
        { 
            (this as Boss_shuimu).aniEffect.SetTrigger(_name);
        }
    }
    /// <summary>
    /// Set by TriggerSkill and cleared when StartSkillGuiChengXiang finishes; subclasses may
    /// override TriggerSkill.
    /// </summary>
    protected bool _isTriggerSkill = false;
    public virtual void TriggerSkill(int skillID)
    {
        _isTriggerSkill = true;
    }

    public virtual void TriggerBreak(int breakID)
    {
        Debug.LogError(breakID);
    }

    public bool isTriggerSkill
    {
        get { return _isTriggerSkill; }    
    }

	
	/// <summary>
	/// Shows the force field for the given seconds, then hides it and clears the skill flag; with
	/// no force field it ends at once and the flag stays set.
	/// </summary>
	IEnumerator StartSkillGuiChengXiang(float time)
	{
		if (null == ForceField)
		{
			yield break; 
		}
		ForceField.gameObject.SetActive(true);
	
			yield return new WaitForSeconds(time);
		ForceField.gameObject.SetActive(false);
        _isTriggerSkill = false;
	}

    public void AniSetBool(Animator _ani, string _name, bool _bool)
    {
        //如果字符串不匹配任何Bool参数 则直接return
        //直接使用SetBool方法避免参数找不到出Error 
        bool isBoolExit = false;
        AnimatorControllerParameter[] acps = _ani.parameters;
        foreach (AnimatorControllerParameter ac in acps)
        {
            if (ac.name == _name)
            {
                isBoolExit = true;
                break;
            }
        }
        if (!isBoolExit)
        {
            return;
        }
        _ani.SetBool(_name, _bool);
        // Fish id 34 also sets the bool on its effect animator, id 54 shows the force field for 7
        // s when special turns on, and id 51 starts the Boss_dasheng skill matching the name when
        // it turns on.
        if (fishId == 34)
        {            
            (this as Boss_shuimu).aniEffect.SetBool(_name, _bool);
        }
        else if (fishId == 54 && _name.Equals("special") && _bool)
        {
            StartCoroutine(StartSkillGuiChengXiang(7f));
        }
        else if (fishId == 51 && _bool)
        {      
            Boss_dasheng boss = (this as Boss_dasheng);
            if (_name.Equals("huoyan"))
            {
                boss.skill_3();
            }else if (_name.Equals("shuagun"))
            {
                boss.skill_2();
            }
            else if (_name.Equals("72change"))
            {
                boss.skill_1();
            }
            else if (_name.Equals("bamao"))
            {
                boss.skill_4();
            }
            
        }
    }
    /// <summary>
    /// Unlike AniSetTrigger and AniSetBool, these helpers set the parameter without first checking
    /// that it exists.
    /// </summary>
    void AniSetInt(Animator _ani, string _name, int _int)
    {
        _ani.SetInteger(_name, _int);
    }
    void AniSetFloat(Animator _ani, string _name, float _float)
    {
        _ani.SetFloat(_name, _float);
    }

   
	/// <summary>
	/// Contacts count only while the fish is tagged Fish and seen by the main camera; CutWave
	/// contacts, and Bullet_Gas contacts on the ids listed, are dropped.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
        if (!tag.Equals("Fish"))
        {
            return;
        }
        if (!isVisible())
        {
            return;
        }        
		if(other.tag.Equals("CutWave"))
		{		
            return;
		}
		if(other.tag.Equals("Bullet_Gas"))
		{			
            if (fishId == 25 || fishId == 14 || fishId == 15||fishId == 16|| fishId == 17||fishId == 18)
            { 
                return;
            }
			if ( false == ((Component)renderer).GetComponent("iTween"))
			{
                float freezeTime = UnityEngine.Random.Range(1.5f, 3f);
                
			}
			
		}
      
    }
	
	/// <summary>
	/// Uses the cached MainCamera, so OnEnable or init must have set it.
	/// </summary>
	public bool isVisible()
	{
		return renderer.IsVisibleFrom(MainCamera);	
	}

	/// <summary>
	/// Symmetric margin test: x must lie strictly between 1 - _x and _x. With the default 1 that is
	/// (0, 1); with _x = 0.9 it narrows to (0.1, 0.9), and the same holds for y.
	/// </summary>
	public bool isViewInCam(float _x = 1, float _y = 1)
	{
		Vector3 vpPos = MainCamera.WorldToViewportPoint(transform.position);
		if (vpPos.x < _x && vpPos.x > (1-_x) && vpPos.y < _y && vpPos.y > (1-_y))
			return true;

		return false;
	}
	/// <summary>
	/// Calls AniControl every 0.5 s until EndTransformColor stops it by name, which works only if
	/// it was started by the same string name.
	/// </summary>
	IEnumerator IntervalExecute()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
            AniControl(false); 
		}
	}
	void EndTransformColor()
	{
		StopCoroutine("IntervalExecute");
	}
    /// <summary>
    /// Returns the fish to its pool in a reusable state: OnDead fires unless the fish was already killed, colliders are freed, IsArray
    /// and the material are reset, and IsKilled is cleared last so the next spawn starts alive.
    /// </summary>
    public void DestroyObject(GameObject _object = null)
    {
        if (OnDead != null && !IsKilled)
            OnDead.Invoke();
        // BossLeave is called for every fish, boss or not.
        Global.instance.BossLeave(this);
        RecycleColliders();
        IsArray = true;
        renderer.material = initMat;
        // The "hetun" fish is set back to its first child and its edge colour reset, as
        // FishKindDie does, so the next spawn starts unhit.
        if (fishKind == FishKind.HeTun)
        {
            transform.FindChild("hetun").gameObject.SetActive(true);
            transform.FindChild("hetun02").gameObject.SetActive(false);
            renderer = transform.FindChild("hetun").GetComponent<Renderer>();

            renderer.material.SetColor("_EdgeColor",startColor); 
                
        }  
        // Only an active object goes back to the pool here; an inactive one keeps the resets but
        // is not recycled.
        if (gameObject.activeInHierarchy)
        {
            gameObject.Recycle();
        }
        if (null != cc)
        {
            cc.isDeadAll();
        }  
        IsKilled = false;
    }

    /// <summary>
    /// Clears each back-reference before recycling and nulls the slot, so a second call, as in
    /// FishDead then DestroyObject, finds nothing left; initCircleColliders refills the slots on
    /// the next init.
    /// </summary>
    public void RecycleColliders()
    {
        for (int i = 0; i < circleColliders.Length; i++)
        {
            if (circleColliders[i] != null)
            {
                circleColliders[i].gameObject.GetComponent<Game_FishCollider>().gFish = null;
                circleColliders[i].gameObject.Recycle();
                circleColliders[i] = null;
            }
        }
    }
    /// <summary>
    /// Calls should alternate: a second false in a row saves zero as the scale, and true then
    /// leaves the fish at zero scale.
    /// </summary>
    public void SetVisiable(bool isVisiable)
    {
        if (!isVisiable)
        {
            localScale = transform.localScale;
            transform.localScale = Vector3.zero;
        }
        else
        {
            if (localScale != Vector3.zero)
            {
                transform.localScale = localScale;
            }
        }
    }
    /// <summary>
    /// In the new-player guide only fish id 17 fills the first anger value, passing -1 for the
    /// other three; otherwise ids 14 to 17 and ids 8, 9 and 13 add the listed amounts.
    /// </summary>
    void addAnger()
    {
        if (Global.NewGuide)
        {
            if (fishId == 17)
            {
                FKBY_Singleton<Self>.Instance.SetSkillAnger(1f, -1, -1, -1);
            }
        }
        else
        {
            if (fishId >= 14 && fishId <= 17)
            {
                FKBY_Singleton<Self>.Instance.SetSkillAnger(0.1f, 0.05f, 0.1f, 0.05f);
            }
            else if (fishId == 9 || fishId == 13 || fishId == 8)
            {
                FKBY_Singleton<Self>.Instance.SetSkillAnger(0.05f, 0.05f, 0.05f, 0.05f);
            }
        }
    }
  
    /// <summary>
    /// For the hetun kind a hit switches to the "hetun02" child and makes its renderer current, so
    /// later edge-colour changes go to that child until FishKindDie switches back.
    /// </summary>
    void FishKindHit()
    {        
        switch (fishKind)
        {
            case FishKind.Normal:
              break;
            case FishKind.HeTun:
                transform.FindChild("hetun").gameObject.SetActive(false);
                transform.FindChild("hetun02").gameObject.SetActive(true);
                renderer = transform.FindChild("hetun02").GetComponent<Renderer>();               
                break;
            case FishKind.Boss:
                
                break;
        }
    }

    void FishKindDie()
    {
        switch (fishKind)
        {
            case FishKind.Normal:
                break;
            case FishKind.HeTun:
                transform.FindChild("hetun").gameObject.SetActive(true);
                transform.FindChild("hetun02").gameObject.SetActive(false);
                renderer = transform.FindChild("hetun").GetComponent<Renderer>();
                break;
            case FishKind.Boss:
               
                break;
        }

    }
    public void PlayForm(float mTime)
    {
        if (null != cc)
        {
            cc.PlayForm(mTime);
        }
    }

    public bool getAniActive()
    {
        return (null == ani) ? false : true;
    }
    /// <summary>
    /// False when no cutscene was found; otherwise the cutscene object's own active flag, whatever
    /// its parents' state.
    /// </summary>
    public bool getCutsceneActive()
    {
        return null == cutscene ? false : cutscene.gameObject.activeSelf;
    }
    
    public Animator getAni()
    {
        if (null == ani)
        {
            ani = GetComponent<Animator>();
        }
        return ani;
    }

    /// <summary>
    /// Maps the collider centre to world space, then to screen, sets z to the near plane distance
    /// and maps back, so the 2D collider lies on the near plane over the fish as the camera sees
    /// it.
    /// </summary>
    public Vector3 circleColliderPos(Vector3 center)
    {
        Vector3 newPos = MainCamera.WorldToScreenPoint(sphereTransform.TransformPoint(center));
        newPos.z = MainCamera.nearClipPlane;
        Vector3 colliderPos = MainCamera.ScreenToWorldPoint(newPos);          
        return colliderPos;
    }
    /// <summary>
    /// Scales by similar triangles: radius times the absolute lossy z scale times near / depth,
    /// with depth measured along world z. Example: radius 0.5, scale 2, near 0.3, depth 30 gives 1
    /// × 0.01 = 0.01.
    /// </summary>
    public float circleColliderRadius(float radius)
    {
        float size = Mathf.Abs(sphereTransform.lossyScale.z);
        float desSize = size * radius;
        float desRadius = desSize * (MainCamera.nearClipPlane / (sphereTransform.position.z - MainCamera.transform.position.z));           
         return desRadius;
    }

    /// <summary>
    /// Null slots, such as those left by RecycleColliders, are skipped.
    /// </summary>
    void Set2DColliders()
    {

        for (int i = 0; i < circleColliders.Length; i++)
        {

            CircleCollider2D cc = circleColliders[i];
            if (null != cc)
            {
                cc.transform.position = circleColliderPos(sphereColliders[i].center);
                cc.radius = circleColliderRadius(sphereColliders[i].radius);
            }

        }
    }
    public void hitSound(string name)
    {
        AudioHelper.getInstance().PlayEffectSound(name, true, 1f);
    }
    GameObject specialSoundObj;
    
   
    /// <summary>
    /// Spawns a sound under the camera's soundNode only when effects are on and no child with that
    /// name exists, then names the object after the sound, so one copy of each name plays at a
    /// time.
    /// </summary>
    public void specialSound(string name)
    { 
        if (null == specialSoundObj)
        {
            specialSoundObj = PoolDefine.getPrefab("fishSound");
        }
       Transform tSoundNode = MainCamera.transform.FindChild("soundNode");
       if (null != tSoundNode && null == tSoundNode.FindChild(name) && AudioHelper.getInstance().getEffectState())
       {
     
           GameObject soundFather = specialSoundObj.Spawn(tSoundNode);
           AudioHelper.getInstance().PlayAudio(soundFather, name, false, true, true, 1f, FishDefine.getFishInfo(fishId).isCommon);
           soundFather.name = name;
           soundFather.GetComponent<FishSound>().init();
       }
    }	
	/// <summary>
	/// Colliders follow the fish every frame, while the farm state machine only runs once Activate
	/// has set data.
	/// </summary>
	void Update()
    {
      
        Set2DColliders();
        if(null != data)
        {
            m_StateMachine.Update();
        }        
    }

	/// <summary>
	/// Each boss id casts to its own subclass and calls hit; a fish with that id must be that
	/// subclass or the cast gives null.
	/// </summary>
	void BossHit()
    {
        if (fishKind == FishKind.Boss)
        {
            switch (fishId)
            {
                case 30:
                    Boss_hetun boss30 = (this as Boss_hetun);
                    boss30.hit();
                    break;
                case 31:
                    Boss_dianman boss31 = (this as Boss_dianman);
                    boss31.hit(); 
                    break;
                case 32:
                    Boss_pangxie boss32 = (this as Boss_pangxie);
                    boss32.hit();
                    break;
                case 33:
                    Boss_jianyu boss33 = (this as Boss_jianyu);
                    boss33.hit();
                    break;
                case 34:
                    Boss_shuimu boss34 = (this as Boss_shuimu);
                    boss34.hit();
                    break;
                default:break;
            }
        }
    }
    /// <summary>
    /// Plays or stops every particle system found under the fish, leaving out inactive ones as
    /// GetComponentsInChildren does by default.
    /// </summary>
    void SetParticleSystem(bool value)
    {
        ParticleSystem[] ps = gameObject.GetComponentsInChildren<ParticleSystem>();        
        for (int i = 0; i < ps.Length; i++)
        {
            if (value)
            {
                ps[i].Play();
            }
            else
            { 
                ps[i].Stop(); 
            }
        }
    }

    /// <summary>
    /// A Boss_dasheng with an open break state and a click point reports the click point; any other
    /// fish reports its collider object's position.
    /// </summary>
    public Vector3 GetFishPos()
    {
        if (this is Boss_dasheng)
        {
            Boss_dasheng d = this as Boss_dasheng;
            if (d.ClickPoint != null && d.BreakState == Boss_dasheng.SkillBreakState.OPEN)
                return d.ClickPoint.transform.position;
        }
        return sphereTransform.position;
    }

    public enum FishKind
    {
        Normal = 0,  //普通鱼
        HeTun = 1,//河豚
        Boss = 2  //BOSS
    }
    public enum FishType
    {
        Normal = 0,  //小鱼
        Big = 1,  //大鱼
        King = 2  //超大鱼
    }

    #region fish data
    /// <summary>
    /// Until Activate sets data, these properties return fallbacks: GrowCycle, GrowPowerTotal and
    /// FishSpace the largest value of their type, Price and ProduceTimesPerDay zero, food level
    /// Common.
    /// </summary>
    public float GrowCycle
    {
        get
        {
            if (data == null)
                return float.MaxValue;
            return data.GrowCycle;
        }
    }
    public float currentPower = 100f;//当前体力
    private float maxPower = 100f;
    public float MaxPower { get { return maxPower; } }
    public float GrowPowerTotal
    {
        get
        {
            if (data == null)
                return float.MaxValue;
            return data.GrowPowerTotal;
        }
    }
    public float Price
    {
        get
        {
            if (data == null)
                return 0;
            return data.Price;
        }
    }
    public int FishSpace
    {
        get
        {
            if (data == null)
                return int.MaxValue;
            return data.FishSpace;
        }
    }
    public FoodLevel Foodlevel
    {
        get
        {
            if (data == null)
                return FoodLevel.Common;
            return data.FoodLevel;
        }
    }
    public int ProduceTimesPerDay
    {
        get
        {
            if (data == null)
                return 0;
            return data.ProduceTimesPerDay;
        }
    }

    public EnumFishState State
    {
        get { return state; }
        set { state = value; }
    }
    public int ProducedCoinNumber
    {
        get
        {
            return producedCoinNumber;
        }
        set
        {
            producedCoinNumber = value;
        }
    }
    public int FishNetId { get { return fishNetId; } }


    #region below is android
    /// <summary>
    /// Written through UpdateCondition or the State setter.
    /// </summary>
    public EnumFishState state = EnumFishState.Null;
    private float _normalTime = 10f;
    private float _elapsedNormalTime = 0f;

    /// <summary>
    /// Loaded by StartHungryTime and counted down by UpdateHungryTime.
    /// </summary>
    private float _elapsedHungryTime = 0f;
    private float hungryTimeSecond;
    private float powerConsumePerSecond;

    private StateMachine m_StateMachine;

    private int producedCoinNumber = 0;

    /// <summary>
    /// Grows by the same amount Consume takes from power; MatureRatio divides it by GrowPowerTotal.
    /// </summary>
    private float matureDegree = 0f;

    private int fishNetId { get; set; }

    private FishData data = null;

    private bool canCatch = false;
    #endregion

    /// <summary>
    /// data must be set first because GrowCycle and GrowPowerTotal read it. maxPower comes from
    /// data and currentPower from the power argument; GrowCycle 600 with GrowPowerTotal 300 gives a
    /// hungry time of 480 s and a drain of 0.5 per second.
    /// </summary>
    public void Activate(FishData data, int netId, float power, bool canCatch = false)
    {
        this.canCatch = canCatch;
        this.data = data;
        this.fishNetId = netId;
        maxPower = currentPower = data.CurrentPower;

        hungryTimeSecond = GrowCycle * 1f * 0.8f;
        powerConsumePerSecond = GrowPowerTotal / (GrowCycle * 1f);
        currentPower = power;
    }
    /// <summary>
    /// Like the other overload but fetches data by fish id from the farm master; a null result
    /// throws at data.CurrentPower.
    /// </summary>
    public void Activate(int fishId, int netId, float power, bool canCatch = false)
    {
        this.canCatch = canCatch;
        this.data = GameEngine.Instance.farmMaster.GetFishDataByFishID(fishId);
        this.fishNetId = netId;
        maxPower = currentPower = data.CurrentPower;
        hungryTimeSecond = GrowCycle * 1f * 0.8f;
        powerConsumePerSecond = GrowPowerTotal / (GrowCycle * 1f);
        currentPower = power;
    }
    public void SetFishMature()
    {
        canCatch = true;
        UpdateCondition(EnumFishState.Mature);
    }
    public float CurrentPower
    {
        get { return currentPower; }
        set { currentPower = value; }
    }
    public float ElapsedHungryTime
    {
        get
        {
            return _elapsedHungryTime;
        }
    }
    /// <summary>
    /// Starts at 0 and reaches 1 once the power consumed equals GrowPowerTotal.
    /// </summary>
    public float MatureRatio
    {
        get { return matureDegree / GrowPowerTotal; }
    }
    /// <summary>
    /// Time until power falls to 60% of max, the Hungry threshold, as mm:ss. Example: max 100,
    /// power 90, drain 0.5 per second gives 30 / 0.5 = 60 s, shown as "01:00"; at or below the
    /// threshold it shows "00:00".
    /// </summary>
    public string HealthLeftTime()
    {
        float str_health = currentPower - maxPower * 0.6f;
        int minutes = 0;
        int secondes = 0;
        if (str_health > 0)
        {
            float leftseconds = str_health / powerConsumePerSecond;
            minutes = (int)(leftseconds / 60);
            secondes = (int)(leftseconds % 60);
        }
        return string.Format("{0}:{1}", TimeString(minutes), TimeString(secondes));
    }
    /// <summary>
    /// Pads to two digits: 5 becomes "05", 12 stays "12".
    /// </summary>
    private string TimeString(int val)
    {
        if (val < 10)
            return "0" + val;
        else
            return string.Empty + val;
    }

    private GameObject _barItem;
    private FishCondition fishCondition;
    /// <summary>
    /// Setting it activates the item, binds its FishCondition back to this fish and shows the
    /// Normal state; the item must carry a FishCondition.
    /// </summary>
    public GameObject BarItem
    {
        get
        {
            return _barItem;
        }
        set
        {
            _barItem = value;
            _barItem.SetActive(true);
            fishCondition = _barItem.transform.GetComponent<FishCondition>();
            fishCondition.GameFish = this;
            fishCondition.ChangeState(EnumFishState.Normal);
            fishCondition.SetIconScal();
        }
    }

    public StateMachine FSM
    {
        get
        {
            return m_StateMachine;
        }
    }

    public void UpdateHungryTime()
    {
        _elapsedHungryTime -= Time.deltaTime;
    }

    /// <summary>
    /// Below 60% of maxPower; with max 100 a fish is hungry under 60.
    /// </summary>
    public bool Hungry()
    {
        if (currentPower < maxPower * 0.6f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A fixed threshold of 20, whatever maxPower is.
    /// </summary>
    public bool DeepHungry()
    {
        if (currentPower < 20f)
        {
            return true;
        }
        return false;
    }

    public bool IsDead()
    {
        if (_elapsedHungryTime < 0.0f)
        {
            return false; //饿死了 代码表现上没死    
        }
        return false;
    }

    /// <summary>
    /// Power drains at powerConsumePerSecond and maturity grows by the same amount; both stop below
    /// 20 power, and one frame may take power a little under 20.
    /// </summary>
    public void Consume()
    {
        if (!DeepHungry())
        {
            float val = powerConsumePerSecond * Time.deltaTime;
            currentPower -= val;
            matureDegree += val;
        }
    }

    /// <summary>
    /// Needs both: not hungry and catching allowed by Activate or SetFishMature.
    /// </summary>
    public bool CanCatch()
    {
        if (!Hungry() && canCatch)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Power is filled to maxPower, and the state machine returns to FishNormalState whenever that
    /// maximum is above 20.
    /// </summary>
    public void Feed(FoodLevel foodLevel, int amount = 1)
    {
        currentPower = maxPower;

        if (currentPower > 20f)
        {
            FSM.ChangeState(FishNormalState.Instance);
        }
    }

    // 通用接口
    public void MakeProduce(Game_Fish gf, List<int> itType)
    {
        // FishProduce does the production, then the fish goes back to its normal state.
        FishProduce.MakeProduce(gf, itType);
        FSM.ChangeState(FishNormalState.Instance);
    }

    /// <summary>
    /// Flags become type codes in fixed order, exp 0, food 1, stone 2, diamond 3; exp and diamond
    /// give [0, 3].
    /// </summary>
    public void MakeProduce(Game_Fish gf, bool exp, bool food, bool stone, bool diamond)
    {
        List<int> itType = new List<int>();
        if (exp)
        {
            itType.Add(0);
        }
        if (food)
        {
            itType.Add(1);
        }
        if (stone)
        {
            itType.Add(2);
        }
        if (diamond)
        {
            itType.Add(3);
        }
        MakeProduce(gf, itType);
    }

    public void ChangeNormalState()
    {
        FSM.ChangeState(FishNormalState.Instance);
    }

    /// <summary>
    /// Also updates the bar item if one is bound, and on Dead removes the fish from the farm
    /// master.
    /// </summary>
    public void UpdateCondition(EnumFishState state)
    {
        this.state = state;
        if (fishCondition != null)
        { fishCondition.ChangeState(state); }

        if (state == EnumFishState.Dead)
        {
            GameEngine.Instance.farmMaster.RemoveFish(this);
        }
    }

    /// <summary>
    /// Restarts the countdown at hungryTimeSecond, 80% of GrowCycle.
    /// </summary>
    public void StartHungryTime()
    {
        _elapsedHungryTime = hungryTimeSecond;
    }

    #endregion



}
