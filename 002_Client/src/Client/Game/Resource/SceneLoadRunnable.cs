/*
 * Loads a scene asynchronously behind a loading window whose slider shows a progress value that
 * advances smoothly. Create opens the window, routes progress to the slider and queues two steps:
 * the scene load, then closing the window. The scene is held back from activation until the
 * displayed progress reaches 100%.
 */
using System;
using System.Collections;
using ElsaFen.Execute;
using ElsaFen.Game;
using ElsaFen.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ElsaFen.Resource
{
    public class SceneLoadRunnable : Runnable
    {
        private Action<float> _progress_callback;

        public static SceneLoadRunnable Create(string name)
        {
            SceneLoadRunnable op;
            // The scene name is the runnable key, so a second request for the same scene returns
            // the runnable under that key without reopening the window.
            if (Client.Running.TryGetOrCreate(name, out op)) return op;
            var loading = Client.Window.GetOrOpen<LoadingWindow>();
            loading.SetText("text", "Loading [" + name + "] Scene...");
            op.name = name;
            op.ListenerProgress(loading.UpdateSliderValue);
            op.Execute(op.LoadScene);
            op.Execute(() => { Client.Window.CloseView<LoadingWindow>(); });
            return op;
        }

        private IEnumerator LoadScene()
        {
            var displayProgress = 0;
            var toProgress = 0;
            var op = SceneManager.LoadSceneAsync(name);
            // With activation disabled, Unity's load progress stops at 0.9, which is why the loop
            // exits there instead of at 1.
            op.allowSceneActivation = false;
            while (op.progress < 0.9f)
            {
                /*
                 * 加载场景
                 */
                toProgress = (int)(op.progress * 100);
                // The displayed value climbs at most 1% per frame toward the real progress.
                // Example: at progress 0.45 the bar steps from 0 to 45 over 45 frames.
                while (displayProgress < toProgress)
                {
                    ++displayProgress;
                    _progress_callback?.Invoke((displayProgress) / 100f);
                    yield return new WaitForEndOfFrame();
                }
                yield return null;
            }

            /*
             * 显示进度条
             */
            toProgress = 100;
            // After loading reaches 0.9, the bar fills the rest from 90 to 100 before the scene is
            // allowed to activate.
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                _progress_callback?.Invoke((displayProgress) / 100f);
                yield return new WaitForEndOfFrame();
            }

            op.allowSceneActivation = true;
            // Waiting one second after activation delays the next step, which closes the loading
            // window.
            yield return new WaitForSeconds(1);
        }

        public void ListenerProgress(Action<float> action)
        {
            _progress_callback = action;
        }
    }
}
