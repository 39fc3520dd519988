/*
 * Floating buff text that follows a target object in screen space. Show stores the target, puts
 * the localized buff name in the text label, hides the digit label and restarts the scale and
 * alpha tweens. Update then eases the label from the target's UI position toward an offset over
 * duration seconds. It deactivates itself when the motion finishes or when the target is gone.
 */
using UnityEngine;

public class BuffUI : MonoBehaviour
{
    public TweenScale tweenScale;
    public TweenAlpha tweenAlpha;
    public UILabel digitLbl;
    public UILabel txtLbl;

    GameObject owner;
    Vector3 offset = new Vector3(0f, 1.5f, 0f);
    Vector3 startPos;
    Vector3 endPos;

    float factor;
    float duration = 1;

    float screenWScale;
    int defaultFontSize;

    void Awake()
    {
        defaultFontSize = digitLbl.fontSize;
        // Ratio of a 1280-unit reference width to the real screen width, applied to
        // MathHelper.WorldToUIPosition results; on a 1920-pixel-wide screen it is about 0.667.
        screenWScale = 1280.0f / Screen.width;
    }

    public void Show(GameObject _targetGO, int buffType, int abilityType, uint stringId)
    {
        owner = _targetGO;
        gameObject.SetActive(true);
        digitLbl.fontSize = defaultFontSize;
       
        AbilityType bufType = (AbilityType)buffType;
        digitLbl.enabled = false;
        txtLbl.enabled = true;
        txtLbl.text = LowDataMgr.GetLocale(stringId).title;

        factor = 0;
        duration = 1;
        // With duration 1, the fade waits 0.7 seconds and lasts 0.3 seconds, so it finishes as the
        // motion ends.
        tweenAlpha.delay = duration * 0.7f;
        tweenAlpha.duration = duration * 0.3f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
        transform.localPosition = GetUIPos();

        if (null != owner)
        {
            // endPos is a relative offset: the UI position one unit above the anchor point minus
            // the current position. Update adds it to a start point that it recomputes each frame.
            endPos = (screenWScale * MathHelper.WorldToUIPosition(owner.transform.position + offset + new Vector3(0f, 1f, 0f)) -  transform.localPosition);
        }
        else
        {
            endPos = new Vector3(UnityEngine.Random.Range(-50, 50), 0, 0);
        }
    }

    void Update()
    {
        if (null == owner)
        {
            gameObject.SetActive(false);
            return;
        }

        startPos = GetUIPos();

        // The easing term 1 - sin(pi/2 * (1 - factor)) is 0 at factor 0 and 1 at factor 1. At
        // factor 0.5 it is about 0.29, so the label starts slowly and speeds up toward the end.
        Vector3 pos = Vector3.Lerp(startPos, startPos + endPos, 1f - Mathf.Sin(Mathf.PI * 0.5f * (1f - factor)));
        transform.localPosition = pos;

        // The check runs before factor advances, so the last frame is drawn at factor 1 before the
        // object is deactivated.
        if (factor >= 1)
        {
            gameObject.SetActive(false);
        }

        factor += 1 / duration * Time.deltaTime;
        factor = Mathf.Clamp01(factor);
    }

    private Vector3 GetUIPos()
    {
        return MathHelper.WorldToUIPosition(owner.transform.position + offset) * screenWScale;
    }

    float Bounce(float t)
    {
        return Mathf.Sin(t * 2.6415927f);
    }
}
