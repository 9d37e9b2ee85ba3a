/*
 * Modal message box whose "ani" panel scales in on Awake and scales out before either callback
 * runs and the box closes. SetMsgBox fills the texts, stores the ok and cancel callbacks, and lays
 * out one or two buttons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.UI
{
    [UIOptions("Resources/MsgBox", UIOptions.UIDepth.MsgBox)]
    internal class MsgBox : UIWindow
    {
        System.Action ok;
        System.Action cancel;

        public void SetMsgBox(string title, string msg, System.Action ok, System.Action cancle,bool isCancle = false, string okStr = "Entry",string cancleStr = "Cancel")
        {
            this.ok = ok; cancel = cancle;
            this.SetText("title", title);
            this.SetText("info", msg);
            // The close and cancel buttons share OnClose, so both run the cancel callback. OnClick
            // clears earlier listeners, so calling SetMsgBox again replaces the handlers instead
            // of stacking them.
            this.OnClick("btn_close", OnClose);
            this.OnClick("btn_cancel", OnClose);
            this.OnClick("btn_entry", OnEntry);
            if (isCancle)
            {
                this.GetChild("btn_entry").transform.localPosition = new Vector3(250, -187, 0);
                this.GetChild("btn_cancel").transform.localPosition = new Vector3(-250, -187, 0);
                this.GetChild("btn_cancel").SetActive(true);
            }
            else
            {
                // The single-button layout centres the entry button and leaves the cancel button's
                // active state unchanged.
                this.GetChild("btn_entry").transform.localPosition = new Vector3(0, -187, 0);
              
            }
            this.SetText("be_text", okStr);
            this.SetText("bc_text", cancleStr);

        }
        void OnEntry()
        {
            // The ok callback and CloseView run only once the 0.3 s shrink tween completes.
            this.GetChild("ani").transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).onComplete = () =>
            {
                this.ok?.Invoke();
                Client.Window.CloseView<MsgBox>();
            };

        }
        void OnClose()
        {
            this.GetChild("ani").transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).onComplete = () =>
            {
                this.cancel?.Invoke();
                Client.Window.CloseView<MsgBox>();
            };
        }

        public override void Awake(params object[] paramsList)
        {
            base.Awake();
            // Starts from zero scale so the OutBack tween pops the panel up to full size.
            this.GetChild("ani").transform.localScale = Vector3.zero;
            this.GetChild("ani").transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }

    }
}
