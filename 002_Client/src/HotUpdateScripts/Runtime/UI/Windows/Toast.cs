/*
 * Short text notice. Every Enable hands Client.Tools.Wait a value of 4f and a callback that closes
 * the Toast view.
 */
using UnityEngine;

namespace ElsaFen.UI
{

    [UIOptions("Resources/Toast", UIOptions.UIDepth.Toast)]
    internal class Toast : UIWindow
    {

        public override void Enable()
        {
            base.Enable();
            Client.Tools.Wait(4f, () =>
            {
                Client.Window.CloseView<Toast>();
            });
           
        }
        public void SetString(string msg)
        {
            // Writes to both text children; SetText skips any name that has no matching child.
            this.SetText("Text (TMP)", msg);
            this.SetText("Text", msg);
        }
    }
}
