/*
 * Shows one-time tutorial tips held as children named "NewGuide_<n>". A coroutine started in Start
 * checks guide indices 1 and 2 in turn, one per frame, and keeps looping until a check succeeds. A
 * check succeeds only when its PlayerPrefs key is absent and the screen mode matches. It then
 * shows the tip and stores the key so that tip is never shown again. The coroutine then stops, so
 * one run shows at most one tip. Tip 1 (any non-panorama mode) hides after three seconds; tip 2
 * (panorama) stays.
 */
using UnityEngine;
using System.Collections;

namespace MoiveOnScreen
{
    public enum NewGuide_Enum
    {
        None = 0,
        Begin = 1,
        Paronama_Guide = 2,
    }

    public class NewGuide : UnitySingleton<NewGuide>
    {
        private static string GuideItem = "NewGuide_";
        private TransContainer mContainer;

        public override void Awake()
        {
            mContainer = new TransContainer(this.transform);
        }

        void Start()
        {
            StartCoroutine(CheckAllNewGuide());
        }

        public IEnumerator CheckAllNewGuide()
        {
            while (true)
            {
                // i takes the values 1 and 2, matching NewGuide_Enum.Begin and Paronama_Guide. The
                // outer while repeats the pair until one tip is shown.
                for (int i = 1; i < 3; i++)
                {
                    if (CheckNewGuide(i))
                    {
                        yield break;
                    }
                    yield return null;
                }
            }
        }

        public bool CheckNewGuide(int idx)
        {
            var name = GuideItem + idx;
            // The child "NewGuide_<idx>" is looked up before the switch, so it is needed for every
            // index checked.
            var trans = mContainer[name].transform;
            switch ((NewGuide_Enum)idx)
            {
                case NewGuide_Enum.Begin:
                    return CheckNewGuide_1(trans);
                case NewGuide_Enum.Paronama_Guide:
                    return CheckNewGuide_2(trans);
                default:
                    return false;
            }
        }


        public bool CheckNewGuide_1(Transform trans)
        {
            if (!PlayerPrefs.HasKey(PlayerPrefsMngr.HandleNewGuide_Tips1) && UnitySingleton<MoiveOnScreenManager>.Instance.CurrentModel != SCREEN_MODEL.SCREEN_PANORAMA)
            {
                mContainer[trans].SetTab();
                // Only the key's presence is tested by HasKey, so an empty string is enough to
                // mark the tip as seen.
                PlayerPrefs.SetString(PlayerPrefsMngr.HandleNewGuide_Tips1, string.Empty);
                //three seconds hide
                StartCoroutine(waitToHide(trans));
                return true;
            }
            else
            {
                return false;
            }

        }
        public bool CheckNewGuide_2(Transform trans)
        {
            if (!PlayerPrefs.HasKey(PlayerPrefsMngr.HandleNewGuide_Tips2) && UnitySingleton<MoiveOnScreenManager>.Instance.CurrentModel == SCREEN_MODEL.SCREEN_PANORAMA)
            {
                mContainer[trans].SetTab();
                PlayerPrefs.SetString(PlayerPrefsMngr.HandleNewGuide_Tips2, string.Empty);
                return true;
            } else
            {
                return false;
            }
        }
        private IEnumerator waitToHide(Transform trans) {
            yield return new WaitForSeconds(3f);
            if (this.transform == null) { yield break; }
            // The tip's active flag is cleared after the three-second wait. Tip 2 has no such
            // timer.
            mContainer[trans].active = false;  
        }
    }
}
