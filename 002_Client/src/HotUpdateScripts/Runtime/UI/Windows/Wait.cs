using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.UI
{
    [UIOptions("Resources/Wait", UIOptions.UIDepth.Waiting)]
    internal class Wait : UIWindow
    {
        Coroutine enumerator;
        public void SetWait(string msg,float timeout,System.Action action)
        {

            if (timeout > 0)
            {
                enumerator = Client.Tools.StartCoroutine(IEnumerator());
            }
            this.SetText("Text (TMP)", msg);

           IEnumerator IEnumerator()
            {

                yield return new WaitForSeconds(timeout);
                action?.Invoke();
                Client.Window.CloseView<Wait>();

            }
        }
        public override void Disable()
        {
            base.Disable();
            if (enumerator != null)
            {
                Client.Tools.StopCoroutine(enumerator);
            }
            enumerator = null;
        }
        public override void Dispose()
        {
            base.Dispose();
            if (enumerator != null)
            {
                Client.Tools.StopCoroutine(enumerator);
            }
            enumerator = null;
        }
    }
}
