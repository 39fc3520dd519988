/*
 * Drives a single top-down camera over a ground plane. Pointer press and drag events from the
 * input manager are raycast onto the "Water" layer to build a pan offset. Each frame, Update moves
 * the camera by part of that offset, applies any two-finger pinch zoom, and clamps the result into
 * moveableRect. Scripted moves (SwitchCameraEx, TransitionCamera, MoveCamera) lerp position and
 * rotation in a coroutine, while SwitchCameraRotate orbits the camera around the ground point it
 * faces to reach a preset pitch. While a move runs, doTransition blocks new switches and
 * isFreezing (set by SwitchCameraEx, MoveCamera and SwitchCameraRotate) stops Update.
 * EndTransition clears both flags and runs the queued onFinished callbacks once.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class CameraMouseZoom : MonoBehaviour {
	
	private Vector3 Init_Position;
	private Quaternion Init_Rotate;
	
    public float DragDamping = 10f;
    /// <summary>
    /// Allowed camera area: rect x bounds world x, rect y bounds world z. Height is limited
    /// separately by MinHeight and MaxHeight.
    /// </summary>
    public Rect moveableRect;
	public Rect ResetmoveableRect;
	public Rect InitmoveableRect;
	private float StartDist;
    private bool FirstZoom = false;
    public bool canZoom = true;
	/// <summary>
	/// Angles are measured between the camera's forward and straight down, as computed in
	/// TrasitionRotateAround.
	/// </summary>
	public int hideUIPosY = 95;

	/// <summary>
	/// 카메라의 회전값을 각도로 표시함 20160316
	/// </summary>
	private float[] camAngles = new float[]{40f, 70f};

    public enum TOUCH_STATE
    {
        NONE,
        DRAG
    }

    /// <summary>
    /// One preset for SwitchCameraEx. Only targetPos.y and targetRot.x are used; the camera keeps
    /// its current x, z, yaw and roll.
    /// </summary>
    [System.Serializable]
    public class TransitionData
    {
        public Vector3 targetPos;
        public Vector3 targetRot;
        public bool canZoom;
    }

    [SerializeField]
    private bool ReversAction = false;

    public TOUCH_STATE DragState = TOUCH_STATE.NONE;
    /// <summary>
    /// Set by DragCamera. DragMovement is the remaining pan offset that UpdateDrag consumes frame
    /// by frame. NewPos is this frame's candidate position, which Zoom and CheckBoundary also work
    /// on.
    /// </summary>
    private Vector3 DragWorldPos;
    private Vector3 DragMovement;
    private Vector3 ClickWorldPos;
    private Vector3 NewPos;

    public bool isFreezing = false;
    public Vector3 InitSetpos = Vector3.zero;
    public Vector3 InitSetrot = Vector3.zero;
    public Vector3 ResetSetPos = Vector3.zero;
    public Vector3 ResetSetRot = Vector3.zero;

    int TransitionIdx = 0;

	public List<TransitionData> TransitionList;

	public bool doTransition = false;

	public float transitionDuration;
	public Vector3 originalPos, targetPos;
	public Quaternion originalRot, targetRot;

    /// <summary>
    /// Callbacks queued by transitions. EndTransition invokes them and then nulls the field, so
    /// each one runs only once.
    /// </summary>
    System.Action onFinished = null;

	public float UnderViewOriposy;
	public float UnderViewOriRotx;
	public float UnderViewTargetposy;
	public float UnderViewTargetrotx;

	//camera rotate angle
	private int curAngleIdx = 0;

	[SerializeField]
	private float ZoomValue = 0f;
    [SerializeField]
    private float ZoomOffset = 10f;
    [SerializeField]
    private float MinHeight = 15.0f;
    public float MaxHeight;
	public float ResetMaxHeight;
	public float InitMaxHeight;
    
    public static CameraMouseZoom instance = null;
    /// <summary>
    /// The first instance becomes the singleton and records the pose that Reset_Transform restores.
    /// DestroyImmediate(this) removes only this component, not its GameObject.
    /// </summary>
    void Awake()
    {
        if (null == instance) {
            instance = this;
			Init_Position = transform.position;
			Init_Rotate = transform.rotation;
        }
        else {
            DestroyImmediate(this);
        }
    }

	// Use this for initialization
	void Start () {
        RegisterNonUIHitDelegate();
	}
	
	// Update is called once per frame
	void Update () {
		// Order matters: pan inertia produces NewPos, pinch zoom then adjusts NewPos, and the
		// boundary clamp writes the final position.
		if( TutorialMgr.TutorialActive || (Immortal<UIMgr>.instance != null && Immortal<UIMgr>.instance.BuildBuyEventActive))
			return;
		if(isFreezing)
			return;
		NewPos = UpdateDrag();
		if (canZoom)
			DragZoom();
        CheckBoundary(NewPos);	
	}

    public void UpdateInput(POINTER_INFO ptr)
    {
        // Only press and drag events reach DragCamera; release and other events are ignored.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG && ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
            return;
        DragCamera(ptr);
    }

    public void RegisterNonUIHitDelegate()
    {
        Immortal<InputManager>.instance.AddNonUIHitDelegate(UpdateInput);       
    }

	/// <summary>
	/// Restores the pose captured in Awake and resets the transition and angle indices. isFreezing
	/// and pending onFinished callbacks are left as they are.
	/// </summary>
	public void Reset_Transform()
	{
		transform.position = Init_Position;
		transform.rotation = Init_Rotate;

		doTransition = false;
		canZoom = true;
		TransitionIdx = 0;
		originalPos = Init_Position;
		originalRot = Init_Rotate;
		targetPos = Init_Position;
		targetRot = Init_Rotate;
		curAngleIdx = 0;
	}

    void CheckBoundary(Vector3 movingPos)
    {        
        if (movingPos.x < moveableRect.xMin)
            movingPos.x = moveableRect.xMin;
        if (movingPos.z < moveableRect.yMin)
            movingPos.z = moveableRect.yMin;
        if (movingPos.x > moveableRect.xMax)
            movingPos.x = moveableRect.xMax;
        if (movingPos.z > moveableRect.yMax)
            movingPos.z = moveableRect.yMax;
        transform.position = movingPos;
    }

    public void ReversActionFlag(bool flag)
    {
        ReversAction = flag;
    }

	/// <summary>
	/// Returns -1 without changes while a transition runs. Otherwise it advances TransitionIdx
	/// cyclically, or jumps to _transIdx if one is given, and starts a 1-second move to that
	/// preset's height and pitch.
	/// </summary>
	public int SwitchCameraEx(int _transIdx = -1)
    {
        if (doTransition)
            return -1;

        if (++TransitionIdx >= TransitionList.Count)
            TransitionIdx = 0;

		if (_transIdx != -1)
            TransitionIdx = _transIdx;
        TransitionData data = TransitionList[TransitionIdx];

        isFreezing = true;
		canZoom = data.canZoom;
        TransitionCamera(new Vector3(transform.position.x, data.targetPos.y, transform.position.z),
            Quaternion.Euler(data.targetRot.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), 1f);

        return TransitionIdx;
    }

    public void SwitchDefault()
    {
        SwitchCameraEx(0);
    }

    /// <summary>
    /// Returns a 1-based index; for example, preset 0 is reported as 1.
    /// </summary>
    public int GetTransitionIdx()
    {
        return TransitionIdx + 1;
    }

    /// <summary>
    /// Makes the Reset* values the active start pose, bounds and ceiling.
    /// </summary>
    public void MoveRectReset()
    {
        InitSetpos = ResetSetPos;
        InitSetrot = ResetSetRot;
        moveableRect = ResetmoveableRect;
       	MaxHeight = ResetMaxHeight;
    }

    /// <summary>
    /// Shows the scene indicator and queues its removal in onFinished. The null and non-null
    /// branches have the same effect, since += on a null delegate assigns it.
    /// </summary>
    public void TransitionCamera(Vector3 _targetPos, Quaternion _targetRot, float _duration)
    {
        doTransition = true;

        transitionDuration = _duration;
        originalPos = this.transform.position;
        originalRot = this.transform.rotation;
        targetPos = _targetPos;
        targetRot = _targetRot;
        Immortal<SceneManager>.instance.AddIndicator(false);
        if (onFinished == null)
        {
            onFinished = () =>
                {
                    Immortal<SceneManager>.instance.RemoveIndicator();
                };
        }
        else
        {
            onFinished += () =>
                {
                    Immortal<SceneManager>.instance.RemoveIndicator();
                };
        }
        StartCoroutine(TransitionRoutine());
    }

	/// <summary>
	/// The first node of an attached iTweenPath takes priority over InitSetpos. Both branches set
	/// localPosition, not world position.
	/// </summary>
	public void SetInitPos()
	{
		if(GetComponent<iTweenPath>() != null)
		{
			transform.localPosition = GetComponent<iTweenPath>().nodes[0];
		}
		else 
		{
			transform.localPosition = InitSetpos;
		}
        transform.eulerAngles = InitSetrot;
    }
	
	/// <summary>
	/// Keeps the current rotation and targets a point pushed along the camera's forward by zoomval
	/// * ZoomOffset. With ZoomOffset 10 and zoomval 0.5, that is 5 units toward where the camera
	/// looks. Unlike TransitionCamera, it shows no indicator.
	/// </summary>
	public void MoveCamera(Vector3 _targetPos, float _duration, float zoomval, System.Action onFinished = null)
	{
		doTransition = true;
		isFreezing = true;

		Vector3 _tempPos;
		_tempPos = _targetPos + transform.forward * (zoomval * ZoomOffset);

		transitionDuration = _duration;
		originalPos = this.transform.position;
		originalRot = this.transform.rotation;
		targetPos = _tempPos;
		targetRot = originalRot;
        // Adds to any callback that is already pending rather than replacing it.
        this.onFinished += onFinished;
		StartCoroutine(TransitionRoutine());
	}
	
	/// <summary>
	/// time accumulates real frame time, so the move lasts transitionDuration seconds. t is clamped
	/// so that the final frame lands exactly on the target.
	/// </summary>
	System.Collections.IEnumerator TransitionRoutine()
	{
		float time = 0f;
		float t = 0;
		
		while( t < 1)
		{
			time += Time.deltaTime;
			
			t = Mathf.Clamp01( time / transitionDuration );
			
			transform.position = Vector3.Lerp(originalPos, targetPos, t);
			transform.rotation = Quaternion.Lerp(originalRot, targetRot, t);
			
			yield return null;
		}

		EndTransition();
	}
	
	private void EndTransition()
	{
		doTransition = false;
		isFreezing = false;
        if (onFinished != null)
        {
            onFinished();
        }
        onFinished = null;
	}

	//camera rotation
	public int SwitchCameraRotate(int _transIdx = -1)
	{
		if(doTransition)
			return -1;
		if(++curAngleIdx >= camAngles.Length)
			curAngleIdx = 0;
		if(_transIdx != -1)
			curAngleIdx = _transIdx;
		isFreezing = true;
		doTransition = true;

		Immortal<SceneManager>.instance.AddIndicator(false);
		if (onFinished == null)
		{
			onFinished = () =>
			{
				Immortal<SceneManager>.instance.RemoveIndicator();
			};
		}
		else
		{
			onFinished += () =>
			{
				Immortal<SceneManager>.instance.RemoveIndicator();
			};
		}
		StartCoroutine(TrasitionRotateAround());

		return TransitionIdx;
	}

	public int GetRotationIdx()
	{
		return curAngleIdx + 1;
	}

	/// <summary>
	/// Each frame rotates only the difference between the eased total and what has already been
	/// applied. Over 1 second the total turn is exactly moveAmount. For example, going from 40° to
	/// 70° gives moveAmount -30; at t=0.5 the accumulated turn is -15°. The pivot stays fixed at
	/// the start-time hit point, and height is clamped every frame.
	/// </summary>
	IEnumerator TrasitionRotateAround()
	{
		float curAngle = Vector3.Angle(Vector3.down, transform.forward);
		float moveAmount = curAngle - camAngles[curAngleIdx];
		float duration = 1f;
		float accumAngle = 0;
		float perDelta = 1f / duration;
        float t = 0f;
		Vector3 targetPos = GetPos();
		while(t < 1f)
		{
            t += (Time.deltaTime * perDelta);
            t = Mathf.Clamp01(t);

			float angle = moveAmount * t - accumAngle;
			accumAngle += angle; 
			transform.RotateAround(targetPos, transform.right, angle);
            transform.SetY(Mathf.Clamp(transform.position.y, MinHeight, MaxHeight) );
			yield return null;
		}
		EndTransition();
	}

	/// <summary>
	/// Finds the "Water" point at the center of the view. With no hit it returns the world origin,
	/// which then becomes the orbit pivot.
	/// </summary>
	Vector3 GetPos()
	{
		RaycastHit hit;
		int layerMask = 1 << LayerMask.NameToLayer("Water");
		if (Physics.Raycast(transform.position, transform.forward, out hit, 100000f, layerMask))
			return hit.point;
		
		return Vector3.zero;
	}

    /// <summary>
    /// Ignores multi-touch and misses on the "Water" layer; it returns false in those cases. Press
    /// anchors ClickWorldPos. Drag sets DragMovement so the camera moves opposite to the finger,
    /// keeping the grabbed ground point under it.
    /// </summary>
    bool DragCamera(POINTER_INFO ptr)
    {
        if (Input.touchCount > 1)
        {
            return false;
        }
        Vector3 hitPoint = Vector3.zero;
        if (false == CalcluateGroundPos(ptr.ray, out hitPoint, "Water"))
        {
            return false;
        }
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                {
                    ClickWorldPos = hitPoint;
                    break;
                }
            case POINTER_INFO.INPUT_EVENT.DRAG:
                {
                    // DragState is DRAG only after a pinch. The first drag afterwards re-anchors
                    // at the current point instead of panning from the stale anchor.
                    if (DragState == TOUCH_STATE.DRAG)
                    {
                        ClickWorldPos = hitPoint;
                        DragState = TOUCH_STATE.NONE;
                    }
                    else
                    {
                        hitPoint.y = ClickWorldPos.y;
                        DragWorldPos = hitPoint;
                        if (!ReversAction)
                        {
                            DragMovement = ClickWorldPos - DragWorldPos;
                        }
                        else
                        {
                            // Reflects the anchor to 2*Drag - Click, which makes DragMovement
                            // equal Drag - Click, so the camera moves with the finger instead.
                            ClickWorldPos = ClickWorldPos + (DragWorldPos - ClickWorldPos) * 2;
                            DragMovement = ClickWorldPos - DragWorldPos;
                        }
                    }
                    break;
                }
            default: break;
        }
        return true;
    }

    bool DragZoom()
    {
        if (Input.touchCount > 1)
        {
            TouchZoom();
            return true;
        }
        return false;
    }

    bool CalcluateGroundPos(Ray ray, out Vector3 planpos, string maskname)
    {
        RaycastHit hit;
        int layerMask = 1 << LayerMask.NameToLayer(maskname);
        if (Physics.Raycast(ray, out hit, 100000f, layerMask))
        {
            planpos = hit.point;
            return true;
        }
        planpos = Vector3.zero;
        return false;
    }

    Vector3 UpdateDrag()
    {
        Vector3 new_pos = transform.position;
        if (DragMovement != Vector3.zero)
        {
            // lerpValue is the share of the remaining offset applied this frame. With DragDamping
            // 10 at 60 fps, it is about 0.16: a remaining (5,0,0) moves the camera 0.8 and leaves
            // 4.2, so the pan eases out.
            float lerpValue = DragDamping * Time.smoothDeltaTime;
            // Interpolate the position of the plane
            // Lerp provides a smooth interpolation between two vector3 by an interpolant
            // which is the amount = adder * deltaTime
            Vector3 adder = DragMovement * lerpValue;
            new_pos = Vector3.Lerp(transform.position, transform.position + DragMovement, lerpValue);
            DragMovement -= adder;
        }

        return new_pos;
    }

    void TouchZoom()
    {
        // The first two-finger frame only records the finger distance. The next frame is skipped
        // via FirstZoom, and later frames zoom by the change since the previous frame.
        if (TOUCH_STATE.NONE == DragState)
        {
            StartDist = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            DragState = TOUCH_STATE.DRAG;
            FirstZoom = true;
        }
        else
        {
            if (FirstZoom)
            {
                FirstZoom = false;
                return;
            }
            float newDist = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            float deltaDist = newDist - StartDist;
            // Large jumps are damped 100-fold. A 20-pixel spread gives ZoomValue 2, while a
            // 150-pixel spread gives only 0.15.
            if (Mathf.Abs(deltaDist) > 100)
            {
                deltaDist *= 0.01f;
            }
            StartDist = newDist;
            ZoomValue = deltaDist*0.1f;
        }
        Zoom();
    }

    void MouseZoom()
    {
		// The scroll axis is multiplied by 10 here and divided by 10 again in Zoom, so the net
		// move is the scroll value times ZoomOffset.
		ZoomValue = Input.GetAxis("Mouse ScrollWheel") * 10f;		//Mouse ScrollWheel값이 너무 작아 Sensitivity를 Hardware Setting하고 있음, 크게 바꾸기때문에 해당위치에서 조정
        if (ZoomValue != 0)
        {
            Zoom();
        }
    }

    void Zoom()
    {	

		ZoomValue = ZoomValue / 10f;		//ZoomValue가 10배 커졌기 때문에 다시 정수로 변환, Zoom In/Out Delta값은 그대로 유지시키기 위해서..
        // Moves along the view direction by ZoomValue * ZoomOffset. For example, ZoomValue 2
        // becomes 0.2 here, which moves 2 units with ZoomOffset 10.
        Vector3 new_zoom = NewPos + transform.forward * (ZoomValue * ZoomOffset);
        // Outside the height range, only the clamped height is kept and x and z stay at NewPos.
        // This stops zooming at the limits from sliding the camera sideways.
        if (new_zoom.y < MinHeight || new_zoom.y > MaxHeight)
        {
            new_zoom.y = Mathf.Clamp(new_zoom.y, MinHeight, MaxHeight);
            new_zoom.x = NewPos.x;
            new_zoom.z = NewPos.z;
        }
        NewPos = new_zoom;
        ZoomValue = 0f;
    }
}
