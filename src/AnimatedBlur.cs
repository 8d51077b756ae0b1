/*
 * Animates the blur strength of the inherited optimized blur on a camera, using the timings in an
 * AnimatedBlurModel. Enabling the component resets blurSize to the minimum and records the start
 * time. Each Update then ramps blurSize up, holds it, ramps it down and counts finished cycles
 * until data.count cycles are done.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class AnimatedBlur : BlurOptimized 
{
	[Header("Blur animation settings")]
	public AnimatedBlurModel data;

	private float minBlurSize = 0f;
	private float maxBlurSize = 10f;
	private float startEffectTime = 0f;
	private uint currentTransition = 1;
	
    /// <summary>
    /// Starts disabled, so the animation runs only once something enables it. Downsample 0 and one
    /// iteration leave blurSize as the only value Update changes.
    /// </summary>
    void Awake() 
	{
        this.enabled = false;
        downsample = 0;
        blurIterations = 1;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        Reset();

        startEffectTime = Time.time;
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }
    
    public void Reset()
    {
        if (blurShader == null)
        {
            blurShader = Shader.Find("Hidden/FastBlur");
        }
        
        blurSize = minBlurSize;

        currentTransition = 0;
    }

    public void Update()
    {
		if (this.enabled)
		{
			if (currentTransition < data.count)
			{
				float timeFromStart = Time.time - startEffectTime;

				// Each finished cycle shifts the window by blurTime + blurDuration + unblurTime,
				// and blurBeginTime is added only once. Example: begin 1, blur 2, hold 1, unblur 2
				// gives a ramp-up from 1 to 3 s, a hold from 3 to 4 s, a ramp-down from 4 to 6 s,
				// and the next ramp-up at 6 s.
				float cycleTime = (data.blurTime + data.blurDuration + data.unblurTime) * currentTransition;

				float beginBlurTime = data.blurBeginTime + cycleTime;
				float endBlurTime = beginBlurTime + (data.blurTime + data.blurDuration);

				// A zero blurTime makes this window empty, so the division below never runs with
				// zero. During the hold no branch runs, and blurSize keeps its last ramp value.
				if (timeFromStart >= beginBlurTime &&
					timeFromStart < beginBlurTime + data.blurTime)
				{
					float blurPercent = (timeFromStart - beginBlurTime) / data.blurTime;

					blurSize = minBlurSize + (maxBlurSize - minBlurSize) * blurPercent;
				}
				else if (
					timeFromStart >= endBlurTime &&
					timeFromStart < endBlurTime + data.unblurTime)
				{
					float blurPercent = 1 - (timeFromStart - endBlurTime) / data.unblurTime;

					blurSize = minBlurSize + (maxBlurSize - minBlurSize) * blurPercent;
				}
				else if (timeFromStart >= endBlurTime + data.unblurTime)
				{
					// At most one cycle advances per frame.
					blurSize = minBlurSize;

					currentTransition++;
				}
			}
		}
    }

    public class BlurValues
    {
        public int downsample;
        public float blurSize;
        public int blurIterations;

		public BlurValues(int downsample, float blurSize, int blurIterations)
        {
            this.downsample = downsample;
            this.blurSize = blurSize;
            this.blurIterations = blurIterations;
        }
    }
}

[System.Serializable]
public class AnimatedBlurModel
{
	[TooltipAttribute("The start time of blur in seconds")] public float blurBeginTime = 0f;
	[TooltipAttribute("The duration of blur in seconds")] public float blurTime = 0f;
	[TooltipAttribute("The duration between blur and unblur in seconds")] public float blurDuration = 0f;
	[TooltipAttribute("The duration of unblur in seconds")] public float unblurTime = 0f;
	[TooltipAttribute("Count of transitions")] public uint count = 1;
}
