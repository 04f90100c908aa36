/*
 * Drives one assist-skill button. AddAmount builds up a charge, and a coroutine named useSkill
 * drains the front sprites' fill over coldTime seconds. OnFinished stops that coroutine, hides the
 * pointer and effect, and turns off the matching cannon mode through CancelWithIndex.
 */
using UnityEngine;
using System.Collections;
public class AssistSkill : MonoBehaviour
{
    public int index;
    private float mDelta = 0.001f;
    public UISprite[] frontSprite;
    public GameObject Pointer;
    private GameObject EffectObj;
    private float addAmount;
    private float coldTime;
    private bool isFill;
    private Self self;

    void Start()
    {
        if (Global.NewGuide)
        {
            mDelta = 0.05f;
        }
        EffectObj = transform.FindChild("effect").gameObject;
    }
    void Update()
    {
    }

    public void StartSkill(float time, bool state = false)
    {
        EffectObj.SetActive(state);
    }

    public void OnFinished()
    {
        isFill = false;
        Pointer.SetActive(false);
        EffectObj.SetActive(false);
        StopCoroutine("useSkill");
        CancelWithIndex();
    }

    public void AddAmount(float _add)
    {
        // While the skill is filled, charge is ignored; otherwise the total is clamped to 0..1, so
        // 0.9 plus 0.3 gives 1.
        if (!isFill)
        {
            addAmount += _add;
            addAmount = Mathf.Clamp(addAmount, 0f, 1f);
        }
    }

    IEnumerator useSkill()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            foreach (UISprite us in frontSprite)
            {
                // Each frame removes deltaTime/coldTime of fill, so a full sprite empties in
                // coldTime seconds; with coldTime 10 at 60 fps each step is about 0.0017.
                us.fillAmount -= (1 / coldTime) * Time.deltaTime;
            }
            EffectObj.GetComponent<UISprite>().fillAmount -= (1 / coldTime) * Time.deltaTime;
        }
    }

    void CancelWithIndex()
    {
        // The Self singleton is looked up once and then cached.
        if (!self)
        {
            self = FKBY_Singleton<Self>.Instance;
        }
        Player _p = self.player;
        _p.SetSkillEffect(false);

        // Indexes 1 to 4 each switch off one cannon mode; any other index only clears the player's
        // skill effect and hides the assist panel.
        switch (index)
        {
            case 1:
                _p.kCannon.ChangeSpeed(false);
                break;
            case 2:
                _p.kCannon.ShangeDartle(false);
                break;
            case 3:
                _p.kCannon.trackBigFish(false);
                break;
            case 4:
                _p.kCannon.trackFishKing(false);
                break;
        }
        FKBY_Singleton<UI_Match>.Instance.ShowAssistPanel(false);
    }
}
