/*
 * Runs the pause window. Opening it calls GameDataManager.GamePause(1), swaps the banner ad for a
 * clue ad on non-white-bag builds, and sets the localized title. Closing it undoes the ad swap and
 * closes any open already-bought tip and bag windows. It repeats the GamePause(1) call only when
 * the store window is not active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRAVOLIO
{
    public class Window_Pause : WindowBase
    {
        public Text title;

        
        public override void Init(WindowName Name)
        {
            base.Init(Name);
        }

        public override void Open()
        {
            
            base.Open();
            // Called once here and again in Close. Close skips its call while the store window is
            // active.
            GameDataManager.GamePause(1);
            if (!GameDataManager.IsWhiteBag)
            {
                AdManager.Instance.HideBannerAd();
                AdManager.Instance.ShowClueAd(false);
            }
 
            
            title.text = LanguageManager.Instance.GetText("141");
        }

        public override void Close()
        {
            base.Close();
            if (!GameDataManager.IsWhiteBag)
            {
                AdManager.Instance.HideClueAd();
                AdManager.Instance.ShowBannerAd(false);
            }
            var AlreadyBuyScript = WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
            if (AlreadyBuyScript != null && AlreadyBuyScript.gameObject.activeInHierarchy)
            {
                AlreadyBuyScript.Close();
            }
            var BagScript = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (BagScript != null && BagScript.gameObject.activeInHierarchy)
            {
                // The bag is closed through its own Btn_CloseSetting handler, not a plain Close.
                BagScript.Btn_CloseSetting();
            }
            var StoreScript = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
            // When the store window is still active, the pause call is skipped and only this log
            // line runs.
            if (StoreScript != null && StoreScript.gameObject.activeInHierarchy)
            {
                Debug.Log("暂停界面商店检测-----" + StoreScript.gameObject.activeInHierarchy);
            }
            else
            {
                GameDataManager.GamePause(1);
            }
            
        }
       
    }

}
