/*
 * Drives a settings toolbar through NotificationCenter events. Start optionally reparents the
 * window and reads the scene mode, and Init wraps "All/Table" in a container and selects the tab
 * named after that mode. Gazing at Setting shows that mode's row of buttons, and a table gaze exit
 * or a voice-and-light click starts a two-second coroutine that hides the row unless gaze came
 * back. Mode clicks switch the tab and decide whether Return is allowed, and while it is, the
 * controller's cancel input is re-raised as the Return event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Member names double as child names under All/Table, used through ToString in Init, the click
/// handlers and ActiveAllChildTrans, so renaming a member breaks those lookups.
/// </summary>
public enum CurrenUiSeting{
	FullSceneEnter,
	CinemaScene360,
	CinemaScene
}
public class UiSeting_Wnd : KOFWindowBase
{
	private TransContainer mContainer;
	public CurrenUiSeting mCurrentUiSeting;
	/// <summary>
	/// Set true by the voice-and-light click and by panel gaze stay, and set false by EndTimer.
	/// </summary>
	bool EnableSetingVoiceAndLight=true;
	/// <summary>
	/// Every event name is this prefix plus a suffix, e.g. ReturnBtn becomes "UiSeting_Return", so
	/// senders must use these exact strings.
	/// </summary>
	public static readonly string EventHead="UiSeting_";
	/// <summary>
	/// Field names and string suffixes differ in places: Panel_OnGazeStay is
	/// "UiSeting_Panel_OnGaze" and ResetBtn is "UiSeting_Reset".
	/// </summary>
	public class UiSeting_Events{
		public static readonly string ReturnBtnShow                    =EventHead+"ReturnBtnShow";
		public static readonly string ReturnBtnHide                    =EventHead+"ReturnBtnHide";

		public static readonly string ReturnBtn                    =EventHead+"Return";
		public static readonly string ResetBtn                     =EventHead+"Reset";
		public static readonly string SettingBtn                   =EventHead+"Setting";
		public static readonly string SetingVoiceAndLightBtn       =EventHead+"SetingVoiceAndLight";
		public static readonly string PauseBtn                     =EventHead+"Pause";
		public static readonly string ContinueBtn                  =EventHead+"Continue";
		public static readonly string CinemaScene360Btn            =EventHead+"CinemaScene360";
		public static readonly string FullSceneEnterBtn            =EventHead+"FullSceneEnter";
		public static readonly string CinemaSceneBtn               =EventHead+"CinemaScene";

		public static readonly string Setting_OnGazeEnter                  =EventHead+"Setting_OnGazeEnter";
		public static readonly string Setting_OnGazeExit                   =EventHead+"Setting_OnGazeExit";

		public static readonly string ReturnBtn_OnGazeEnter       =EventHead+"Return_OnGazeEnter";
		public static readonly string ReturnBtn_OnGazeExit        =EventHead+"Return_OnGazeExit";
		public static readonly string ResetBtn_OnGazeEnter        =EventHead+"Reset_OnGazeEnter";
		public static readonly string ResetBtn_OnGazeExit         =EventHead+"Reset_OnGazeExit";
		public static readonly string SetingVoiceAndLightBtn_OnGazeEnter =EventHead+"SetingVoiceAndLight_OnGazeEnter";
		public static readonly string SetingVoiceAndLightBtn_OnGazeExit  =EventHead+"SetingVoiceAndLight_OnGazeExit";
		public static readonly string PauseBtn_OnGazeEnter        =EventHead+"Pause_OnGazeEnter";
		public static readonly string PauseBtn_OnGazeExit         =EventHead+"Pause_OnGazeExit";

		public static readonly string TableBtn_OnGazeEnter        =EventHead+"Table_OnGazeEnter";
		public static readonly string TableBtn_OnGazeExit         =EventHead+"Table_OnGazeExit";
		public static readonly string Panel_OnGazeEnter        =EventHead+"Panel_OnGazeEnter";
		public static readonly string Panel_OnGazeExit         =EventHead+"Panel_OnGazeExit";
		public static readonly string Panel_OnGazeStay         =EventHead+"Panel_OnGaze";
	}

	/// <summary>
	/// Seconds that EndTimer loads into mCurrentTime for the next countdown.
	/// </summary>
	readonly int TOTALTILTIME=3;

	public override void Awake ()
	{
		base.Awake ();
		// Assigned after base.Awake returns, so base.Awake itself runs before these names are set.
		mAssetBundleName="uiseting_page";
		mAssetName="UiSeting_Wnd";
		Debug.Log ("UiSeting_wnd Awake");
	}

	public override void Update ()
	{
	
	}
	/// <summary>
	/// args[0] may be a Transform parent and args[1] the mode; args[1] must unbox to CurrenUiSeting
	/// or int, otherwise the cast throws InvalidCastException.
	/// </summary>
	public override void Start (params object[] args)
	{
		Debug.Log ("UiSeting_wnd Start");
		base.Start (args);

		Transform parent=null;
		if (args != null && args.Length > 0) {
			parent=args[0] as Transform;
		}
		if (parent != null) {
			// Passing false keeps the window's local position, rotation and scale under the new
			// parent.
			transform.SetParent (parent, false);
		}
		if(args.Length>1){
			mCurrentUiSeting= (CurrenUiSeting)args[1];
		}
		// Runs after the mode is read because Init picks the tab from mCurrentUiSeting.
		Init ();
		Debug.Log ("UiSeting_wnd Start Over");
	}

	public void Init(){
		// Every container path in this class is relative to All/Table, not to the window root.
		mContainer=new TransContainer (transform.FindChild("All/Table"));
		isShow = false;
		// Return is allowed in both cinema modes and not in FullSceneEnter.
		isShowReturn=mCurrentUiSeting!=CurrenUiSeting.FullSceneEnter;
		mContainer [mCurrentUiSeting.ToString ()].SetTab();
	}

	/// <summary>
	/// Each registration here has a matching removal in OnRemoveEventListener with the same
	/// handler, so add or remove handlers in both places together.
	/// </summary>
	public override void OnAddEventListener ()
	{
		base.OnAddEventListener ();
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ReturnBtnShow       ,OnReturnBtnShow      );
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ReturnBtnHide       ,OnReturnBtnHide      );

		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ReturnBtn           ,OnReturnBtnClick     );
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ResetBtn            ,OnResetBtnClick      );
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.SettingBtn          ,OnSettingBtnClick    );
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.SetingVoiceAndLightBtn      ,OnSetingVoiceAndLightBtnClick);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.PauseBtn            ,OnPauseBtnClick      );
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ContinueBtn         ,OnContinueBtnClick   );
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.CinemaScene360Btn   ,OnCinemaScene360Click);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.FullSceneEnterBtn   ,OnFullSceneEnterClick);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.CinemaSceneBtn      ,OnCinemaSceneClick);
		
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.Setting_OnGazeEnter      ,OnSetting_OnGazeEnter);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.Setting_OnGazeExit      ,OnSetting_OnGazeExit);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ReturnBtn_OnGazeEnter      ,OnReturnBtn_OnGazeEnter);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ReturnBtn_OnGazeExit       ,OnReturnBtn_OnGazeExit);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ResetBtn_OnGazeEnter        ,OnResetBtn_OnGazeEnter);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.ResetBtn_OnGazeExit         ,OnResetBtn_OnGazeExit);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.SetingVoiceAndLightBtn_OnGazeEnter   ,OnSetingVoiceAndLightBtn_OnGazeEnter);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.SetingVoiceAndLightBtn_OnGazeExit    ,OnSetingVoiceAndLightBtn_OnGazeExit);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.PauseBtn_OnGazeEnter        ,OnPauseBtn_OnGazeEnter);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.PauseBtn_OnGazeExit         ,OnPauseBtn_OnGazeExit);

		// Cancel comes from InputCtrlManager and the close event from SetingVoiveAndLight, not
		// from this window's own event names.
		NotificationCenter.Instance.AddEventHandler (InputCtrlManager.HandleCtrl_Cancel         ,OnHandleCtrl_Cancel);

		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.TableBtn_OnGazeEnter       ,OnTableBtn_OnGazeEnter);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.TableBtn_OnGazeExit        ,OnTableBtn_OnGazeExit);

		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.Panel_OnGazeEnter       ,OnPanel_OnGazeEnter);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.Panel_OnGazeExit        ,OnPanel_OnGazeExit);
		NotificationCenter.Instance.AddEventHandler (UiSeting_Events.Panel_OnGazeStay        ,OnPanel_OnGazeStay);

		NotificationCenter.Instance.AddEventHandler (SetingVoiveAndLight.SetingVoiveAndLightEvent.CloseButton        ,OnSetingVoiceAndLightBtnOnClose);
	}
	public override void OnRemoveEventListener ()
	{
		base.OnRemoveEventListener ();
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ReturnBtnShow       ,OnReturnBtnShow      );
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ReturnBtnHide       ,OnReturnBtnHide      );

		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ReturnBtn           ,OnReturnBtnClick     );
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ResetBtn            ,OnResetBtnClick      );
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.SettingBtn          ,OnSettingBtnClick    );
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.SetingVoiceAndLightBtn      ,OnSetingVoiceAndLightBtnClick);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.PauseBtn            ,OnPauseBtnClick      );
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ContinueBtn         ,OnContinueBtnClick   );
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.CinemaScene360Btn   ,OnCinemaScene360Click);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.FullSceneEnterBtn   ,OnFullSceneEnterClick);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.CinemaSceneBtn      ,OnCinemaSceneClick);

		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.Setting_OnGazeEnter      ,OnSetting_OnGazeEnter);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.Setting_OnGazeExit      ,OnSetting_OnGazeExit);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ReturnBtn_OnGazeEnter      ,OnReturnBtn_OnGazeEnter);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ReturnBtn_OnGazeExit       ,OnReturnBtn_OnGazeExit);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ResetBtn_OnGazeEnter        ,OnResetBtn_OnGazeEnter);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.ResetBtn_OnGazeExit         ,OnResetBtn_OnGazeExit);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.SetingVoiceAndLightBtn_OnGazeEnter   ,OnSetingVoiceAndLightBtn_OnGazeEnter);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.SetingVoiceAndLightBtn_OnGazeExit    ,OnSetingVoiceAndLightBtn_OnGazeExit);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.PauseBtn_OnGazeEnter        ,OnPauseBtn_OnGazeEnter);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.PauseBtn_OnGazeExit         ,OnPauseBtn_OnGazeExit);

		NotificationCenter.Instance.RemoveEventHandler (InputCtrlManager.HandleCtrl_Cancel         ,OnHandleCtrl_Cancel);

		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.TableBtn_OnGazeEnter       ,OnTableBtn_OnGazeEnter);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.TableBtn_OnGazeExit        ,OnTableBtn_OnGazeExit);

		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.Panel_OnGazeEnter       ,OnPanel_OnGazeEnter);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.Panel_OnGazeExit        ,OnPanel_OnGazeExit);
		NotificationCenter.Instance.RemoveEventHandler (UiSeting_Events.Panel_OnGazeStay        ,OnPanel_OnGazeStay);

		NotificationCenter.Instance.RemoveEventHandler (SetingVoiveAndLight.SetingVoiveAndLightEvent.CloseButton        ,OnSetingVoiceAndLightBtnOnClose);
	}

	private void OnTableBtn_OnGazeEnter(object obj, EventArgs args,ref bool isIntercept){
	}

	/// <summary>
	/// Clearing isShow before waitToHide lets the coroutine hide the row; a gaze enter within the
	/// two seconds sets isShow again and cancels the hide. An earlier countdown is stopped, so the
	/// row hides two seconds after the last exit.
	/// </summary>
	private void OnTableBtn_OnGazeExit(object obj, EventArgs args,ref bool isIntercept){
		isShow = false;
		if (mHideCoroutine != null) {
			UnitySingleton<KOFWindowManage>.Instance.StopCoroutine (mHideCoroutine);
		}
		mHideCoroutine=UnitySingleton<KOFWindowManage>.Instance.StartCoroutine (waitToHide ());
	}
	private void OnPanel_OnGazeEnter(object obj, EventArgs args,ref bool isIntercept){
		// The voice-and-light panel is found from the window root, outside the Table container.
		Transform parent=this.transform.Find("All/VoiceAndLightSeting/SetingVoiveAndLight");
		if (parent != null) {
			parent.gameObject.SetActive(true);
		}
	}

	private void OnPanel_OnGazeExit(object obj, EventArgs args,ref bool isIntercept){
		Transform parent=this.transform.Find("All/VoiceAndLightSeting/SetingVoiveAndLight");
		if (parent != null) {
			parent.gameObject.SetActive(false);
			// The table root is shown again only when the panel was found.
			mContainer.root.active=true;
		}
	}
	private void OnPanel_OnGazeStay(object obj, EventArgs args,ref bool isIntercept){
		EnableSetingVoiceAndLight=true;
	}
	/// <summary>
	/// Starts a DecreaseTimer run, which ends by calling EndTimer.
	/// </summary>
	private void StartTimer(){
		UnitySingleton<KOFWindowManage>.Instance.StopCoroutine (DecreaseTimer ());
		UnitySingleton<KOFWindowManage>.Instance.StartCoroutine (DecreaseTimer ());
	}
	int mCurrentTime;
	/// <summary>
	/// Counts mCurrentTime down one per second: from 3 it waits three one-second steps before
	/// EndTimer. At 0, the field's initial value, EndTimer runs with no wait.
	/// </summary>
	IEnumerator DecreaseTimer(){
		while (mCurrentTime>0) {
			mCurrentTime--;
			yield return new WaitForSeconds(1);
		}
		EndTimer();
		yield break;
	}
	/// <summary>
	/// Reloads the count to 3, so the next DecreaseTimer run lasts three seconds, then clears the
	/// voice-and-light flag and shows the table.
	/// </summary>
	void EndTimer(){
		mCurrentTime=TOTALTILTIME;
		EnableSetingVoiceAndLight=false;
		mContainer.root.active=true;
	}

	/// <summary>
	/// True when Return may appear and when cancel is turned into a Return event.
	/// </summary>
	bool isShowReturn;
	/// <summary>
	/// True while gaze is on Setting; waitToHide reads it to decide whether to hide.
	/// </summary>
	bool isShow;
	/// <summary>
	/// The pending waitToHide run; its handlers stop it before starting a new one.
	/// </summary>
	Coroutine mHideCoroutine;
	/// <summary>
	/// The flag always changes, but the button toggles at once only while the FullSceneEnter row is
	/// showing, judged by its Reset button; otherwise the flag takes effect the next time
	/// ActiveAllChildTrans shows the row.
	/// </summary>
	private void OnReturnBtnShow(object obj, EventArgs args,ref bool isIntercept){
		isShowReturn=true;
		if (mContainer["FullSceneEnter/Reset"].active) {
			mContainer["FullSceneEnter/Return"].active=true;
		}
	}
	private void OnReturnBtnHide(object obj, EventArgs args,ref bool isIntercept){
		isShowReturn=false;
		if (mContainer["FullSceneEnter/Reset"].active) {
			mContainer["FullSceneEnter/Return"].active=false;
		}
	}
	private void OnReturnBtnClick(object obj, EventArgs args,ref bool isIntercept){
	}
	private void OnResetBtnClick(object obj, EventArgs args,ref bool isIntercept){
		// Opens ScreenUI_Wnd as a coroutine on the window manager, passing the first child of the
		// Cardboard SDK transform.
		UnitySingleton<KOFWindowManage>.Instance.StartCoroutine (UnitySingleton<KOFWindowManage>.Instance.OpenWindow<ScreenUI_Wnd> (Cardboard.SDK.transform.GetChild(0)));
	}
	private void OnSettingBtnClick(object obj, EventArgs args,ref bool isIntercept){
	}
	/// <summary>
	/// Starts the same two-second hide as a table gaze exit, hides the whole table, and raises
	/// OpenSettingMenu. The close event, panel gaze exit or EndTimer show the table again.
	/// </summary>
	private void OnSetingVoiceAndLightBtnClick(object obj, EventArgs args,ref bool isIntercept){
		EnableSetingVoiceAndLight = true;
		isShow = false;
		if (mHideCoroutine != null) {
			UnitySingleton<KOFWindowManage>.Instance.StopCoroutine (mHideCoroutine);
		}
		mHideCoroutine=UnitySingleton<KOFWindowManage>.Instance.StartCoroutine (waitToHide ());
		mContainer.root.active=false;
		NotificationCenter.Instance.NotifyEvent (EventEnums.OpenSettingMenu, null, true);
	}

	private void OnSetingVoiceAndLightBtnOnClose(object obj, EventArgs args,ref bool isIntercept){
		mContainer.root.active=true;
	}

	private void OnPauseBtnClick(object obj, EventArgs args,ref bool isIntercept){
		// Switches the current mode's Pause group to its Continue tab; OnContinueBtnClick switches
		// it back.
		mContainer [mCurrentUiSeting.ToString ()] ["Pause/Continue"].SetTab ();
	}
	private void OnContinueBtnClick(object obj, EventArgs args,ref bool isIntercept){
		mContainer [mCurrentUiSeting.ToString ()] ["Pause/Pause"].SetTab ();
	}
	private void OnCinemaScene360Click(object obj, EventArgs args,ref bool isIntercept){
		// The mode is set first so later shows and hides target the new row; Return is allowed
		// here, as in CinemaScene.
		mCurrentUiSeting=CurrenUiSeting.CinemaScene360;
		isShowReturn=true;
		mContainer ["CinemaScene360"].SetTab ();
	}
	private void OnFullSceneEnterClick(object obj, EventArgs args,ref bool isIntercept){
		mCurrentUiSeting=CurrenUiSeting.FullSceneEnter;
		// FullSceneEnter disallows Return, so cancel input passes through unhandled in this mode.
		isShowReturn=false;
		mContainer ["FullSceneEnter"].SetTab ();
	}
	private void OnCinemaSceneClick(object obj, EventArgs args,ref bool isIntercept){
		mCurrentUiSeting=CurrenUiSeting.CinemaScene;
		isShowReturn=true;
		mContainer ["CinemaScene"].SetTab ();
	}

	private void OnSetting_OnGazeEnter(object obj, EventArgs args,ref bool isIntercept){
		// GetComponent returns null when Table has no BoxCollider, and the enabled assignment then
		// throws.
		mContainer.root.transform.GetComponent<BoxCollider> ().enabled = true;
		// Setting isShow before any pending waitToHide finishes keeps that run from hiding the
		// row.
		isShow = true;
		ShowUiSetingByCurrentUiSeting ();
	}

	private void OnSetting_OnGazeExit(object obj, EventArgs args,ref bool isIntercept){
	}

	private void OnReturnBtn_OnGazeEnter(object obj, EventArgs args,ref bool isIntercept){
	}

	private void OnReturnBtn_OnGazeExit(object obj, EventArgs args,ref bool isIntercept){
	}
	private void OnResetBtn_OnGazeEnter(object obj, EventArgs args,ref bool isIntercept){
	}

	private void OnResetBtn_OnGazeExit(object obj, EventArgs args,ref bool isIntercept){
	}
	private void OnSetingVoiceAndLightBtn_OnGazeEnter(object obj, EventArgs args,ref bool isIntercept){
	}

	private void OnSetingVoiceAndLightBtn_OnGazeExit(object obj, EventArgs args,ref bool isIntercept){
	}
	private void OnPauseBtn_OnGazeEnter(object obj, EventArgs args,ref bool isIntercept){
	}

	private void OnPauseBtn_OnGazeExit(object obj, EventArgs args,ref bool isIntercept){
	}


	/// <summary>
	/// When Return is not allowed the event is left untouched. Otherwise it is marked intercepted
	/// through the ref parameter and re-raised as the Return event.
	/// </summary>
	private void OnHandleCtrl_Cancel(object obj, EventArgs args,ref bool isIntercept){
		if (!isShowReturn) {
			return;
		}
		isIntercept = true;
		NotificationCenter.Instance.NotifyEvent (UiSeting_Events.ReturnBtn, null, true);
	}

	/// <summary>
	/// Exit at t=0 and gaze on Setting at t=1 sets isShow, so at t=2 nothing is hidden. Without the
	/// re-entry, the mode row's children are hidden.
	/// </summary>
	IEnumerator waitToHide()
	{
		yield return new WaitForSeconds(2);
		if (!isShow) {
			ActiveAllChildTrans (mContainer.root.transform, mCurrentUiSeting.ToString (), false);
		}
		yield return null;
	}

	/// <summary>
	/// Shows the current mode's row, applying the same Setting and Return rules as hiding.
	/// </summary>
	void ShowUiSetingByCurrentUiSeting(){
		ActiveAllChildTrans (mContainer.root.transform, mCurrentUiSeting.ToString (), true);
	}

	/// <summary>
	/// Walks only the direct children of the child at path under trans. A null trans or a missing
	/// path changes nothing.
	/// </summary>
	void ActiveAllChildTrans(Transform trans,string path,bool active){
		if (trans != null) {
			Transform parent=trans.Find(path);
			if(parent != null){
				for (int i = 0; i < parent.childCount; i++) {
					Transform parentChild=parent.GetChild(i);
					// Children already in the target state are skipped. A Return that is already
					// active therefore stays active even when isShowReturn is false.
					if(parentChild.gameObject.activeSelf!=active){
						// Setting is never toggled here, so the button that reopens the row stays
						// visible.
						if(parentChild.name.Equals("Setting")){
							continue;
						}else if(parentChild.name.Equals("Return") && mCurrentUiSeting==CurrenUiSeting.FullSceneEnter) {
							// In FullSceneEnter, Return is shown only when isShowReturn is true:
							// with active true and isShowReturn false it is deactivated.
							parentChild.gameObject.SetActive (active&&isShowReturn);
						} else {
							parentChild.gameObject.SetActive (active);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same logic as OnHandleCtrl_Cancel, reporting interception through its intercept parameter.
	/// </summary>
	private void ReceiveOnHandlePressCancel(object obj, EventArgs args,ref bool intercept){
		if (!isShowReturn) {
			return;
		}
		intercept = true;
		NotificationCenter.Instance.NotifyEvent (UiSeting_Events.ReturnBtn, null, true);
	}
}
