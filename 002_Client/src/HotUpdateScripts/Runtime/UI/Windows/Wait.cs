/*
 * Waiting overlay with an optional timeout. SetWait shows msg and, for a positive timeout, starts
 * a coroutine that waits that many seconds, runs action and closes the view. Disable and Dispose
 * stop that coroutine, so closing the view early means action never runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ElsaFen.UI
{
    [UIOptions("Resources/Wait", UIOptions.UIDepth.Waiting)]
    internal class Wait : UIWindow
    {
        Coroutine waitCoroutine;
        public void SetWait(string msg,float timeout,System.Action action)
        {

            // A zero or negative timeout starts no coroutine, so the overlay stays until it is
            // closed elsewhere.
            if (timeout > 0)
            {
                waitCoroutine = Client.Tools.StartCoroutine(WaitTimeout());
            }
            this.SetText("Text (TMP)", msg);

           IEnumerator WaitTimeout()
            {

                yield return new WaitForSeconds(timeout);
                action?.Invoke();
                Client.Window.CloseView<Wait>();

            }
        }
        public override void Disable()
        {
            base.Disable();
            if (waitCoroutine != null)
            {
                Client.Tools.StopCoroutine(waitCoroutine);
            }
            waitCoroutine = null;
        }
        public override void Dispose()
        {
            base.Dispose();
            if (waitCoroutine != null)
            {
                Client.Tools.StopCoroutine(waitCoroutine);
            }
            waitCoroutine = null;
        }
    }
}
