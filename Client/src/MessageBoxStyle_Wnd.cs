/*
 * Shows a message-box window from the feed_video bundle, placed at local zero under an optional
 * parent, and hands the caller its container root Transform through a callback. While its
 * listeners are attached, the input cancel event makes the window manager close this window.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
public class MessageBoxStyle_Wnd : KOFWindowBase
	{
    TransContainer mContainer;
		public static readonly string EventHead="MessageBoxStyle_";
	    public class MessageBoxStyle_Events{
	        public static readonly string FirstButtonOK =EventHead+"FirstButton";
	        public static readonly string SecondButtonCancel =EventHead+"SecondButton";
			public static readonly string OnMessageBoxStyleShow = EventHead + "OnMessageBoxStyleShow";
		}
		public override void Awake()
		{
            base.Awake();
            mAssetBundleName = "feed_video";
            mAssetName = "MessageBoxStyle_Wnd";
    }
	public override void Start(params object[] args)
	{
			// Init has to come before the callback, which reads mContainer.root.
			Init();
			Transform NeedParentTransform = null;
			ObjectParamArgs<Callback<Transform>> tmpArgs = null;
			if (args != null && args.Length > 0)
			{
				NeedParentTransform = args[0] as Transform;
			}
			if (args != null && args.Length > 1)
			{
				tmpArgs = args[1] as ObjectParamArgs<Callback<Transform>>;
			}
			// Both branches zero localPosition. SetParent with false keeps the old local values,
			// so this reset puts the window at the new parent's origin.
			if (NeedParentTransform != null)
			{
				this.transform.SetParent(NeedParentTransform, false);
				this.transform.localPosition = Vector3.zero;
			}
			else
			{
        this.transform.localPosition = Vector3.zero;
			}
			if (tmpArgs != null && tmpArgs.mParam != null)
			{
				tmpArgs.mParam(mContainer.root.transform);
			}
		}


		public void Init() {
			mContainer = new TransContainer(transform);
		}
        public override void OnAddEventListener()
		{
			base.OnAddEventListener();
			NotificationCenter.Instance.AddEventHandler(InputCtrlManager.HandleCtrl_Cancel, ReceiveHandleCtrlCancel);
		}

		public override void OnRemoveEventListener()
		{
			base.OnRemoveEventListener();
			// This removes the same handler that was added, so the window stops reacting to cancel
			// once its listeners are removed.
			NotificationCenter.Instance.RemoveEventHandler(InputCtrlManager.HandleCtrl_Cancel, ReceiveHandleCtrlCancel);
		}

		private void ReceiveHandleCtrlCancel(object obj, System.EventArgs args, ref bool isIntercept)
		{
			UnitySingleton<KOFWindowManage>.Instance.CloseWindow<MessageBoxStyle_Wnd>();
		}
    }
