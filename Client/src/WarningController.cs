/*
 * Drives the warning panel and the first-run marker file. JumpNewGuide, ShowWaringUI and
 * AcrossAnimationFinished all call StartTimer, which ends straight away. Ending hides
 * Panel/WARNING and raises WarningTimerFinished and ShowSettingBtn. A single guide finish can
 * therefore raise WarningTimerFinished more than once. EnableSky shows the WARNING RawImage and
 * fades it from clear toward white in Update. JumpNewGuide also writes NewGuide.txt, and
 * AcrossAnimationListener checks for that file.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using KOFSDK;


public class WarningController : MonoBehaviour {
	
	private Transform mCacheTransform = null;
	private Text mTextMesh = null;

	public float Speed = 1;

	public int IntervalNum = 10;


	public int UpdateTime = 4;
	/// <summary>
	/// Static and starting at -1, so the first Awake makes it 0 and each later instance adds one.
	/// </summary>
	private static int EnterCount = -1;

	private string TargetPath;
	
	private int mCurrentTime = 0;
 	private RawImage mMeshRender = null;
	
	private bool IsStart = false;
	void Awake () {
		TargetPath = Application.persistentDataPath +"/NewGuide.txt";
		mCacheTransform = transform;

		Transform trans = mCacheTransform.FindChild ("Panel/WARNING/TimeText");
		
		if(trans != null){
			mTextMesh = trans.GetComponent<Text>();
		}

		trans = mCacheTransform.FindChild ("Panel/WARNING");
		
		if(trans != null)
		{
			mMeshRender = trans.GetComponent<RawImage>();

			// The image starts transparent and disabled, so the EnableSky fade begins from clear.
			mMeshRender.color = Color.clear;
			mMeshRender.enabled = false;
		}


		EnterCount++;
		
		NotificationCenter.Instance.AddEventHandler (KOFBngZapperActionBottonListener.BngZappActionBottonEventType.JumpNewGuide.ToString(), ReceiveJumpNewGuide);
		NotificationCenter.Instance.AddEventHandler (EventEnums.ShowWaringUI, ReceiveShowWarningUI);
		NotificationCenter.Instance.AddEventHandler (EventEnums.AcrossAnimationFinished, ReceiveAcrossEffectFinish);
		NotificationCenter.Instance.AddEventHandler (EventEnums.EnableSky, ReceiveStartEffect);
	}
	
	void OnDestroy()
	{
		NotificationCenter.Instance.RemoveEventHandler (KOFBngZapperActionBottonListener.BngZappActionBottonEventType.JumpNewGuide.ToString(), ReceiveJumpNewGuide);
		NotificationCenter.Instance.RemoveEventHandler (EventEnums.ShowWaringUI, ReceiveShowWarningUI);
		NotificationCenter.Instance.RemoveEventHandler (EventEnums.AcrossAnimationFinished, ReceiveAcrossEffectFinish);
		NotificationCenter.Instance.RemoveEventHandler (EventEnums.EnableSky, ReceiveStartEffect);
	}
	

	private void StartTimer()
	{
		// No countdown runs: starting the timer ends it at once.
		EndTime ();
	}

	
	private void ShowTime()
	{
		// Shows mCurrentTime and then decrements it. From 3 it shows 3, 2, 1, 0, and the fifth
		// call ends the timer. A missing text ends it at once.
		if (mTextMesh != null&&mCurrentTime>=0) {
			mTextMesh.text = mCurrentTime.ToString();
			mCurrentTime--;
		}else{
			EndTime();
		}
		
	}
	

	private void EndTime()
	{
		// Stops any repeating ShowTime so the countdown cannot keep running after the end.
		if (IsInvoking("ShowTime")) {
			CancelInvoke("ShowTime");
		}
	   
		KOFHelperFunction.SetVisible (mCacheTransform, "Panel/WARNING", false);

		// Listeners include HallEffect's fade, HallSubscript's reveal and the restart of head
		// tracking.
		NotificationCenter.Instance.NotifyEvent (EventEnums.WarningTimerFinished);

		NotificationCenter.Instance.NotifyEvent (EventEnums.ShowSettingBtn, null, false);

    }
	
	private void WriteGuideFile(){
		if (string.IsNullOrEmpty (TargetPath) == false) {
			// Writes the file only once and leaves an existing file as it is. Other code checks
			// only that the file exists, not its "true" content.
			if(System.IO.File.Exists (TargetPath) == false)
			{
				System.IO.StreamWriter sw;
				System.IO.FileInfo t =  new System.IO.FileInfo(TargetPath);
				if(!t.Exists)
				{
					sw=t.CreateText();
				}
				else
				{
					sw=new System.IO.StreamWriter(TargetPath, false);
				}
				
				sw.WriteLine("true");
				sw.Close();
				sw.Dispose();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(IsStart &&  mMeshRender != null){
			Color currentColor = mMeshRender.color;
			mMeshRender.color = Color.Lerp(currentColor, Color.white, Time.deltaTime * Speed);
		}
	}

	private void ReceiveJumpNewGuide(System.Object obj , EventArgs args){
		if (this == null)
						return;

		StartTimer ();
		// The file is written after the timer has ended, so this run's listeners have already
		// reacted.
		WriteGuideFile ();
	}
	
	private void ReceiveShowWarningUI(System.Object obj , EventArgs args){
		if (this == null)
						return;

		StartTimer ();
	}

	private void ReceiveAcrossEffectFinish(System.Object obj , EventArgs args){
		if (this == null)
						return;

		StartTimer ();
	}

	private void ReceiveStartEffect(System.Object obj , EventArgs args){
		if (this == null || mMeshRender == null)
						return;

		// Update starts fading the colour once this flag is set.
		IsStart = true;
		mMeshRender.enabled = true;
	}

}
