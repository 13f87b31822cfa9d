/*
 * Forwards volume and brightness requests from settings-menu events to an Android Java object.
 * Awake subscribes the handlers, passes the current Unity activity to the Java object, then reads
 * its maximum volume and current brightness; OnDestroy removes the same handlers. Each handler
 * calls a Java method and reports the new level as a 0 to 1 fraction through SetSoundValue or
 * SetLightValue. Volume is read back from Java after each step, while brightness is tracked here
 * in CurrentLight between MinLight and MaxLight and pushed to Java. OnApplicationQuit calls the
 * Java method OpenAutoLightMode.
 */
using UnityEngine;

public class UISettingLogic : MonoBehaviour
{
	/// <summary>
	/// This is the brightness range. MaxLight is also the divisor for the slider fraction, so the
	/// minimum of 50 appears as about 0.196, not 0.
	/// </summary>
	private readonly int MaxLight = 255;
	private readonly int MinLight = 50;
	/// <summary>
	/// Awake replaces this with the value Java reports, so 128 holds only until then.
	/// </summary>
	private int CurrentLight = 128;
	private int StepAddLight = 5;
	/// <summary>
	/// This is the divisor for every volume fraction. Because the division is in float, a zero here
	/// yields infinity or NaN rather than an exception.
	/// </summary>
	private int MaxSounds;
	private int CurrentSounds;

	/// <summary>
	/// GetJavaObject creates this once, on first use, and every Java call reuses it.
	/// </summary>
	AndroidJavaObject javaObj;	

	void Awake()
	{
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.AddSoundsType.ToString(),ReceiveAddSounds);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReduceSoundsType.ToString(),ReceiveReduceSounds);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.AddLightType.ToString(),ReceiveAddLight);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReduceLightType.ToString(),ReceiveReduceLight);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.GoBackHall.ToString(),ReceiveGoBackHall);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.MinLight.ToString(),ReceiveMinLight);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.MaxLight.ToString(),ReceiveMaxLight);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.MinSounds.ToString(),ReceiveMinSounds);
		NotificationCenter.Instance.AddEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.MaxSounds.ToString(),ReceiveMaxSounds);
		NotificationCenter.Instance.AddEventHandler(EventEnums.InitSettingMenu,ReceiveInitMenu);
		this.Call_SetUnityActivity();
		this.MaxSounds = this.GetJavaObject().Call<int>("GetMaxSounds");
		this.CurrentLight = this.GetJavaObject().Call<int>("GetLightValue");
	}

	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.AddSoundsType.ToString(),ReceiveAddSounds);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReduceSoundsType.ToString(),ReceiveReduceSounds);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.AddLightType.ToString(),ReceiveAddLight);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.ReduceLightType.ToString(),ReceiveReduceLight);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.GoBackHall.ToString(),ReceiveGoBackHall);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.MinLight.ToString(),ReceiveMinLight);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.MaxLight.ToString(),ReceiveMaxLight);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.MinSounds.ToString(),ReceiveMinSounds);
		NotificationCenter.Instance.RemoveEventHandler(KOFBngZapperActionBottonListener.BngZappActionBottonEventType.MaxSounds.ToString(),ReceiveMaxSounds);
		NotificationCenter.Instance.RemoveEventHandler(EventEnums.InitSettingMenu,ReceiveInitMenu);
	}

	void OnApplicationQuit()
	{
		this.GetJavaObject().Call("OpenAutoLightMode");
	}

	void AddLight()
	{
		// At 255 nothing happens: there is no Java call and no slider event.
		if (this.CurrentLight < this.MaxLight)
		{
			// A step past the limit stops at it, e.g. 253 becomes 255.
			this.CurrentLight = Mathf.Min(this.CurrentLight + StepAddLight, this.MaxLight);
			this.GetJavaObject().Call("SetLightValue",CurrentLight);
			// This is the slider fraction; 255 gives 1.0 and 128 gives about 0.502.
			float value = (float)CurrentLight / (float)MaxLight;
			NotificationCenter.Instance.NotifyEvent(EventEnums.SetLightValue,new SliderArgs(value),true);
		}
	}

	void ReduceLight()
	{
		// At 50 the guard skips both the Java call and the event.
		if (this.CurrentLight > this.MinLight)
		{
			// As in AddLight, a step past MinLight stops at it, e.g. 53 becomes 50.
			this.CurrentLight = Mathf.Max(this.CurrentLight - StepAddLight, this.MinLight);
			this.GetJavaObject().Call("SetLightValue",this.CurrentLight);
			float value = (float)CurrentLight / (float)this.MaxLight;
			NotificationCenter.Instance.NotifyEvent(EventEnums.SetLightValue,new SliderArgs(value),true);
		}
	}

	AndroidJavaObject GetJavaObject()
	{
		if (null == javaObj)
		{
			// The object is constructed only while javaObj is null, so later calls share this one
			// instance.
			javaObj = new AndroidJavaObject("com.example.com.renmelia.kyo.MediaRouteProvider");
		}
		return javaObj;
	}

	void Call_SetUnityActivity()
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The activity comes from UnityPlayer's static currentActivity field and is handed to the
		// Java object's setUnityActivity.
		AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		this.GetJavaObject().Call("setUnityActivity",activity);
	}

	void ReceiveInitMenu (object obj, System.EventArgs args)
	{
		// Volume is read fresh from Java, but brightness below comes from the cached CurrentLight,
		// not from Java.
		this.CurrentSounds = this.GetJavaObject().Call<int>("GetCurrentSounds");
		
		// For example, a current level of 7 with a maximum of 15 sends about 0.467.
		float soundValue = (float)this.CurrentSounds / (float)this.MaxSounds;
		NotificationCenter.Instance.NotifyEvent(EventEnums.SetSoundValue,new SliderArgs(soundValue),true);

		soundValue = (float)CurrentLight / (float)MaxLight;
		NotificationCenter.Instance.NotifyEvent(EventEnums.SetLightValue,new SliderArgs(soundValue),true);
	}

    void ReceiveAddSounds (object obj, System.EventArgs args)
	{
		this.GetJavaObject().Call("AddSounds");

		// The level is read back rather than computed, so the slider matches the level Java
		// reports after its own step.
		this.CurrentSounds = this.GetJavaObject().Call<int>("GetCurrentSounds");

		float soundValue = (float)this.CurrentSounds / (float)this.MaxSounds;
		NotificationCenter.Instance.NotifyEvent(EventEnums.SetSoundValue,new SliderArgs(soundValue),true);
	}

    void ReceiveReduceSounds (object obj, System.EventArgs args)
	{
		this.GetJavaObject().Call("ReduceSounds");
		
		this.CurrentSounds = this.GetJavaObject().Call<int>("GetCurrentSounds");
		
		float soundValue = (float)this.CurrentSounds / (float)this.MaxSounds;
		NotificationCenter.Instance.NotifyEvent(EventEnums.SetSoundValue,new SliderArgs(soundValue),true);
	}

	void ReceiveAddLight (object obj, System.EventArgs args)
	{
		this.AddLight();
	}

	void ReceiveReduceLight (object obj, System.EventArgs args)
	{
		this.ReduceLight();
	}

	void ReceiveGoBackHall (object obj, System.EventArgs args)
	{
       // The scene-loading coroutine runs on this component, so it stops if this object is
       // destroyed or deactivated before it completes.
       StartCoroutine(KOFSceneManage.Instance.AsynLoadScene("hall", null));
	}

	void ReceiveMinSounds (object obj, System.EventArgs args)
	{
		this.GetJavaObject().Call("MinSounds");
		// The fixed values 0 and 1 are sent without reading Java back, and CurrentSounds stays
		// unchanged until the next read.
		NotificationCenter.Instance.NotifyEvent(EventEnums.SetSoundValue,new SliderArgs(0.0f),true);
	}

	void ReceiveMaxSounds (object obj, System.EventArgs args)
	{
		this.GetJavaObject().Call("MaxSounds");
		NotificationCenter.Instance.NotifyEvent(EventEnums.SetSoundValue,new SliderArgs(1.0f),true);
	}

	void ReceiveMinLight (object obj, System.EventArgs args)
	{
		// Set one step above the minimum so ReduceLight passes its guard and sends 50.
		this.CurrentLight = this.MinLight + StepAddLight;
		// Whatever the prior value, for example 200, this sets it to 55, and then ReduceLight
		// sends 50.
		this.ReduceLight();
	}

	void ReceiveMaxLight (object obj, System.EventArgs args)
	{
		// Set one step below the maximum so AddLight passes its guard and sends 255.
		this.CurrentLight = this.MaxLight - this.StepAddLight;
		// In the same way, any prior value becomes 250 here, and AddLight steps it to 255 and
		// sends it.
		this.AddLight();
	}
}
