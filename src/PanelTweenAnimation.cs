/*
 * Animates a UI panel in when it is enabled and out when it is hidden, using DOTween scale, fade
 * and local-move tweens that Awake builds once and later calls replay. Every tween has auto-kill
 * off and a shared id, so DoIn and DoGameObjectDisable can restart, pause or rewind them. While a
 * panel animates, a static flag shared by all instances switches off every raycaster listed by
 * CanvasTracker. Completion callbacks set per-tween flags and fire OnCompleteIn or OnCompleteOut
 * once all enabled tweens for that direction finish. The out path then deactivates the object.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class PanelTweenAnimation : MonoBehaviour {

    /// <summary>
    /// Every instance uses this id, so the playing-tween checks in DoCompleteIn and DoCompleteOut
    /// also see other panels' tweens.
    /// </summary>
    private const int PTA_TWEEN_ID = 3333333;
    /// <summary>
    /// Seconds of real time after DisableRaycast before Update forces the raycasters back on.
    /// </summary>
    private const float MAX_RAYCAST_DISABLE_TIME = 0.2f;

    /// <summary>
    /// Static, so it is shared by all panels. Only DisableRaycast sets it.
    /// </summary>
    private static float lastTweenActivationTime = 0;

    private CanvasGroup canvasGroup;

    /// <summary>
    /// Resting values captured in Awake. The out tweens start from them, and moveIn returns to
    /// moveOriginal.
    /// </summary>
    private Vector3 scaleOriginal;
    private float fadeOriginal;
    private Vector3 moveOriginal;

    private Tweener fadeIn;
    private Tweener scaleIn;
    private Tweener moveIn;

    private Tweener moveOut;
    private Tweener fadeOut;
    private Tweener scaleOut;


    public UnityEvent OnEnableDo;

    [Header("In Tween")]
    public bool In;
    public bool useScaleIn;
    public bool ignoreTimescale = true;

    /// <summary>
    /// Awake sets localScale to this value before building scaleIn, so the scale-in grows from here
    /// to scaleInToValue.
    /// </summary>
    public Vector3 scaleInFromValue = Vector3.zero;
    public Vector3 scaleInToValue = Vector3.one;
    public float scaleInDuration = 0.5f;
    public Ease scaleInEasing = Ease.OutBack;
    public float scaleInDelay;
    public bool useFadeIn;
    public float fadeInToValue = 1;
    public float fadeInFromValue;
    public float fadeInDuration = 0.5f;
    public Ease fadeInEasing = Ease.OutBack;
    public float fadeInDelay;
    public bool useMoveIn;

    /// <summary>
    /// There is no move-in target field: moveIn always ends at the local position captured in
    /// Awake.
    /// </summary>
    public Vector3 moveInFromValue = Vector3.zero;
    public float moveInDuration = 0.5f;
    public Ease moveInEasing = Ease.OutBounce;
    public float moveInDelay;

    public UnityEvent OnCompleteIn;

    [Header("Out Tween")]
    public bool Out;
    public bool useScaleOut;

    public Vector3 scaleOutToValue = Vector3.zero;
    public float scaleOutDuration = 0.5f;
    public Ease scaleOutEasing = Ease.InBack;
    public float scaleOutDelay;
    public bool useFadeOut;

    public float fadeOutToValue;
    public float fadeOutDuration = 0.5f;
    public Ease fadeOutEasing = Ease.InBack;
    public float fadeOutDelay;
    public bool useMoveOut;

    public Vector3 moveOutToValue = Vector3.zero;
    public float moveOutDuration = 0.5f;
    public Ease moveOutEasing = Ease.OutBounce;
    public float moveOutDelay;

    public UnityEvent OnCompleteOut;

    /// <summary>
    /// The completion callbacks set these flags. DoIn and DoGameObjectDisable clear them before
    /// each run.
    /// </summary>
    private bool isFadeInComplete;
    private bool isScaleInComplete;
    private bool isMoveInComplete;

    private bool isFadeOutComplete;
    private bool isScaleOutComplete;
    private bool isMoveOutComplete;

    private static bool raycastDisabled;
        
    /// <summary>
    /// Called from each in-tween's OnComplete. With fade and scale both used and fade ending first,
    /// the first call sees scale unfinished and does nothing, and the second call fires
    /// OnCompleteIn.
    /// </summary>
    void DoCompleteIn() {
        // Raycasters come back only when no tween with the shared id is still playing on any
        // panel.
        if (DOTween.TweensById(PTA_TWEEN_ID, true) == null) {
            EnableRaycast();
        }

        bool tweensAreFinished = true;

        // Check tweens that are used only
        if (useFadeIn && !isFadeInComplete) { tweensAreFinished = false; }
        if (useMoveIn && !isMoveInComplete) { tweensAreFinished = false; }
        if (useScaleIn && !isScaleInComplete) { tweensAreFinished = false; }

        if (tweensAreFinished && In) {
            OnCompleteIn.Invoke();
        }
    }

    /// <summary>
    /// Mirrors DoCompleteIn for the out tweens, but also deactivates the panel once every used out
    /// tween has finished.
    /// </summary>
    void DoCompleteOut() {
        if (DOTween.TweensById(PTA_TWEEN_ID, true) == null) {
            EnableRaycast();
        }

        bool tweensAreFinished = true;

        // Check tweens that are used only
        if (useFadeOut && !isFadeOutComplete) { tweensAreFinished = false; }
        if (useMoveOut && !isMoveOutComplete) { tweensAreFinished = false; }
        if (useScaleOut && !isScaleOutComplete) { tweensAreFinished = false; }
        
        if (tweensAreFinished && Out) {
            OnCompleteOut.Invoke();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only runs on active panels. If raycasts were disabled at real time 5.0, the first frame
    /// after 5.2 re-enables them even if tweens are still running.
    /// </summary>
    void Update() {
        // sometime popup does not shows and it raycast is disabled. this code reenable raycast after time
        if (raycastDisabled && Time.realtimeSinceStartup - lastTweenActivationTime > MAX_RAYCAST_DISABLE_TIME) {
            EnableRaycast();
        }
    }
    
	void Awake () 
	{
        // The fade tweens and alpha resets need a CanvasGroup, so one is added if missing.
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null) {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
		scaleOriginal = transform.localScale;
		fadeOriginal = canvasGroup.alpha;
		moveOriginal = transform.localPosition;
		
		// Each out tween is built after resetting its property to the captured original, so it
		// starts from the resting state. Rewind(true) holds it paused at the start until
		// DoGameObjectDisable restarts it.
		if (Out) 
		{
			if (useScaleOut) 
			{
				transform.localScale = scaleOriginal;
                scaleOut = transform.DOScale(scaleOutToValue, scaleOutDuration).SetEase(scaleOutEasing).SetDelay(scaleOutDelay).SetAutoKill(false).SetId(PTA_TWEEN_ID).SetUpdate(ignoreTimescale).OnComplete(
				delegate()
				{
					isScaleOutComplete = true;
					DoCompleteOut();
				});
				scaleOut.Rewind(true);
            }

			if (useFadeOut) 
			{
                canvasGroup.alpha = fadeOriginal;
                fadeOut = canvasGroup.DOFade(fadeOutToValue, fadeOutDuration).SetEase(fadeOutEasing).SetDelay(fadeOutDelay).SetAutoKill(false).SetId(PTA_TWEEN_ID).SetUpdate(ignoreTimescale).OnComplete(
				delegate()
				{
					isFadeOutComplete = true;
					DoCompleteOut();
				});	
				fadeOut.Rewind(true);
			}

			if (useMoveOut) 
			{
                transform.localPosition = moveOriginal;
                moveOut = transform.DOLocalMove(moveOutToValue, moveOutDuration).SetEase(moveOutEasing).SetDelay(moveOutDelay).SetAutoKill(false).SetId(PTA_TWEEN_ID).SetUpdate(ignoreTimescale).OnComplete(
				delegate()
				{
					isMoveOutComplete = true;
					DoCompleteOut();
				});	
				moveOut.Rewind(true);
			}
		}

		// This runs after the out block, so the in start values set here are what the panel shows
		// before DoIn plays.
		if (In) 
		{
			if (useScaleIn) 
			{
				transform.localScale = scaleInFromValue;
				scaleIn = transform.DOScale(scaleInToValue, scaleInDuration).SetEase(scaleInEasing).SetDelay(scaleInDelay).SetAutoKill(false).SetId(PTA_TWEEN_ID).SetUpdate(ignoreTimescale).OnComplete(
				delegate()
				{
					isScaleInComplete = true;
					DoCompleteIn();
				});	
				scaleIn.Rewind(true);
			}

			if (useFadeIn) 
			{
                canvasGroup.alpha = fadeInFromValue;
                fadeIn = canvasGroup.DOFade(fadeInToValue, fadeInDuration).SetEase(fadeInEasing).SetDelay(fadeInDelay).SetAutoKill(false).SetId(PTA_TWEEN_ID).SetUpdate(ignoreTimescale).OnComplete(
				delegate()
				{
					isFadeInComplete = true;
					DoCompleteIn();
				});	
				fadeIn.Rewind(true);
			}
			
			if (useMoveIn) 
			{
				transform.localPosition = moveInFromValue;
				moveIn = transform.DOLocalMove(moveOriginal, moveInDuration).SetEase(moveInEasing).SetDelay(moveInDelay).SetAutoKill(false).SetId(PTA_TWEEN_ID).SetUpdate(ignoreTimescale).OnComplete(
				delegate()
				{
					isMoveInComplete = true;
					DoCompleteIn();
				});		
				moveIn.Rewind(true);
			}
		}
	}

    /// <summary>
    /// The static guard makes repeated calls no-ops, so only the first call starts the timeout
    /// window and later calls do not extend it.
    /// </summary>
    void DisableRaycast() {
        if (raycastDisabled) {
            return;
        }
        raycastDisabled = true;
        lastTweenActivationTime = Time.realtimeSinceStartup;
        // Raycasters are switched off on every canvas CanvasTracker lists, not just this panel's,
        // blocking input during the animation.
        var raycasters = CanvasTracker.Instance.graphicRaycasters;
        for (int i = 0, n = raycasters.Length; i < n; i++) {
            raycasters[i].enabled = false;
        }
    }

    void EnableRaycast() {
        if (!raycastDisabled) {
            return;
        }
        raycastDisabled = false;
        
        var raycasters = CanvasTracker.Instance.graphicRaycasters;
        for (int i = 0, n = raycasters.Length; i < n; i++) {
            raycasters[i].enabled = true;
        }
    }

    /// <summary>
    /// An already active object gets no OnEnable, so DoIn is called directly to replay the in
    /// animation. Otherwise SetActive(true) triggers OnEnable, which calls DoIn.
    /// </summary>
    public void Enable() {        
        if (gameObject.activeSelf) {
            DoIn();
        }
        gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Public hide entry. When Out is set but no out tween is used, OnCompleteOut fires immediately
    /// and the else branch deactivates the object. When Out is off, the object is deactivated
    /// without any event.
    /// </summary>
    public void DoGameObjectDisable() {
        isFadeInComplete = false;
        isScaleInComplete = false;
        isMoveInComplete = false;
        
        isFadeOutComplete = false;
        isScaleOutComplete = false;
        isMoveOutComplete = false;

        if (Out && !useScaleOut && !useFadeOut && !useMoveOut) {
            OnCompleteOut.Invoke();
        }

        if (Out && (useScaleOut || useFadeOut || useMoveOut)) {
            DisableRaycast();
            
            // In tweens drive the same properties, so they are paused to keep them from fighting
            // the out tweens.
            if (useFadeIn) { fadeIn.Pause(); }
            if (useScaleIn) { scaleIn.Pause(); }
            if (useMoveIn) { moveIn.Pause(); }
            
            // The object stays active while these play. DoCompleteOut deactivates it when they are
            // all done.
            if (useFadeOut) { fadeOut.Restart(true); }
            if (useScaleOut) { scaleOut.Restart(true); }
            if (useMoveOut) { moveOut.Restart(true); }
        }
        else {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shared by OnEnable and Enable.
    /// </summary>
    void DoIn() {
        isFadeInComplete = false;
        isScaleInComplete = false;
        isMoveInComplete = false;

        isFadeOutComplete = false;
        isScaleOutComplete = false;
        isMoveOutComplete = false;

        if (In && (useScaleIn || useFadeIn || useMoveIn)) {
            DisableRaycast();

            // When a matching in tween exists, the out tween is only paused because the in tween
            // will overwrite the property. Otherwise rewinding restores it: a panel faded to 0
            // with no fade-in gets its captured alpha back.
            if (useFadeOut) {
                if (useFadeIn) {
                    fadeOut.Pause();
                }
                else {
                    fadeOut.Rewind(true);
                }
            }

            if (useScaleOut) {
                if (useScaleIn) {
                    scaleOut.Pause();
                }
                else {
                    scaleOut.Rewind(true);
                }
            }

            if (useMoveOut) {
                // moveOut is paused before the branch, but in the else branch Rewind(true) still
                // resets the position.
                moveOut.Pause();
                if (useMoveIn) {
                    moveOut.Pause();                    
                }
                else {
                    moveOut.Rewind(true);
                }
            }

            if (useFadeIn) { fadeIn.Restart(true); }
            if (useScaleIn) { scaleIn.Restart(true); }
            if (useMoveIn) { moveIn.Restart(true); }
        }
        else {
            // With no in animation, rewinding the out tweens shows the panel in its resting state.
            if (useFadeOut) { fadeOut.Rewind(true); }
            if (useScaleOut) { scaleOut.Rewind(true); }
            if (useMoveOut) { moveOut.Rewind(true); }
        }

        // With In set but no in tween used, OnCompleteIn fires at once.
        if (In && !useScaleIn && !useFadeIn && !useMoveIn) {
            OnCompleteIn.Invoke();
        }
    }

    void OnEnable() {
        if (OnEnableDo != null) {
            OnEnableDo.Invoke();
        }
        DoIn();
    }
}
