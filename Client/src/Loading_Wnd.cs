/*
 * Sets up a loading window loaded from an asset bundle. When started, it can be placed under a
 * parent Transform given by the caller, and it passes its container's root Transform back through
 * an optional callback.
 */
using UnityEngine.UI;
using UnityEngine;
public class Loading_Wnd : KOFWindowBase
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
            mAssetBundleName = "public_resources";
            mAssetName = "Loading_Wnd";
    }
	public override void Start(params object[] args)
	{
			// Init has to run first because the callback at the end reads mContainer.root.
			Init();
			Transform NeedParentTransform = null;
			ObjectParamArgs<Callback<Transform>> tmpArgs = null;
			// args[0] may hold a parent Transform and args[1] a callback wrapper. If an entry is
			// missing or has another type, its local stays null and that step is skipped.
			if (args != null && args.Length > 0)
			{
				NeedParentTransform = args[0] as Transform;
			}
			if (args != null && args.Length > 1)
			{
				tmpArgs = args[1] as ObjectParamArgs<Callback<Transform>>;
      }
			if (NeedParentTransform != null)
			{
				this.transform.SetParent(NeedParentTransform, false);
			}
			if (tmpArgs != null && tmpArgs.mParam != null)
			{
				tmpArgs.mParam(mContainer.root.transform);
			}
		}


		public void Init() {
			mContainer = new TransContainer(transform);
		}
        
        }
