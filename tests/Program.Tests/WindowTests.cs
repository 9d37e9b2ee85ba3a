/*
 * Tests Client.Window: opening windows synchronously and asynchronously, message boxes, toasts,
 * wait overlays, the UIExtension binding helpers, list views and the open and close eases. Three
 * panel types differ only in their UIOptions attribute: TestPanel loads Resources/TestPanel,
 * EasedPanel loads the same prefab with OutBack and InBack eases, and MissingPanel names a path
 * whose load the tests expect to fail. Each test starts from Player.Initialize and an empty set of
 * views and clears the views again on Dispose, so windows left open do not reach the next test.
 * Controls are found by GameObject name, so the assertions depend on the names inside the prefabs.
 */
using System;
using System.Collections.Generic;
using ElsaFen;
using ElsaFen.Execute;
using LoadingWindow = ElsaFen.Game.LoadingWindow;
using ElsaFen.Interface;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    [UIOptions("Resources/TestPanel", (int)UIOptions.UIDepth.Top)]
    public class TestPanel : UIWindow
    {
    }

    /// <summary>
    /// Uses the same prefab as TestPanel, with an opening and a closing ease that the ease test
    /// checks by the scale of the root child.
    /// </summary>
    [UIOptions("Resources/TestPanel", UIOptions.UIDepth.Top, DG.Tweening.Ease.OutBack, DG.Tweening.Ease.InBack)]
    public class EasedPanel : UIWindow
    {
    }

    /// <summary>
    /// The tests expect every attempt to open this panel to fail and leave no view behind.
    /// </summary>
    [UIOptions("Resources/NoSuchPanel", (int)UIOptions.UIDepth.Top)]
    public class MissingPanel : UIWindow
    {
    }

    public class WindowTests : IDisposable
    {
        public WindowTests()
        {
            Player.Initialize();
            Client.Window.ClearView();
        }

        public void Dispose()
        {
            Client.Window.ClearView();
        }

        /// <summary>
        /// Returns null when no active object has the name or it lacks the component;
        /// GameObject.Find skips inactive objects, so hidden controls count as missing.
        /// </summary>
        private static T Get<T>(string name) where T : Component
        {
            return GameObject.Find(name)?.GetComponent<T>();
        }

        [Fact]
        public void GetOrOpenPutsTheWindowOnItsLayerOnceAndCloseViewDestroysIt()
        {
            LoadingWindow loading = Client.Window.GetOrOpen<LoadingWindow>();
            // The Type overload returns the same instance, so a window is opened at most once.
            Assert.Same(loading, Client.Window.GetOrOpen(typeof(LoadingWindow)));
            Assert.Same(loading, Client.Window.GetView<LoadingWindow>());
            // The window sits directly under the object named Canvas, and that canvas sorts at the
            // Middle depth value.
            Assert.Equal("Canvas", loading.gameObject.transform.parent.gameObject.name);
            Assert.Equal((int)UIOptions.UIDepth.Middle, loading.gameObject.GetComponentInParent<Canvas>().sortingOrder);
            // The loading prefab shows the application version after the prefix "ver ".
            Assert.Equal("ver " + Application.version, Get<TMP_Text>("ver").text);
            loading.UpdateSliderValue(0.5f);
            Assert.Equal(0.5f, Get<Slider>("Slider").value);
            GameObject go = loading.gameObject;
            Client.Window.CloseView(typeof(LoadingWindow));
            Assert.Null(Client.Window.GetView(typeof(LoadingWindow)));
            // Unity's overloaded == reports a destroyed object as null, so this shows CloseView
            // destroyed the object at once instead of hiding it.
            Assert.True(go == null);
        }

        [Fact]
        public void GetOrOpenAsyncOpensAfterLoadingAndMissingPrefabFails()
        {
            Runnable<TestPanel> typed = Client.Window.GetOrOpenAsync<TestPanel>();
            Runnable<UIWindow> missing = Client.Window.GetOrOpenAsync(typeof(MissingPanel));
            Player.RunUntil(() => typed.state == RunState.Completed && missing.state == RunState.Completed);
            Assert.True(typed.EnsureExecutedSuccessful());
            Assert.Same(typed.result, Client.Window.GetView<TestPanel>());
            // Opened from the prefab, the instance carries Unity's (Clone) suffix.
            Assert.NotNull(GameObject.Find("TestPanel(Clone)"));
            Assert.False(missing.EnsureExecutedSuccessful());
            Assert.Null(Client.Window.GetView<MissingPanel>());
            // A second async open of an already open type completes with the same instance.
            Runnable<UIWindow> again = Client.Window.GetOrOpenAsync(typeof(TestPanel));
            Player.RunUntil(() => again.state == RunState.Completed);
            Assert.Same(typed.result, again.result);

            // Ten frames pass before each further failed open, and afterwards no Wait view is
            // left, so a failed async load does not leave the wait overlay behind.
            Player.Frames(10);
            Runnable<MissingPanel> missingTyped = Client.Window.GetOrOpenAsync<MissingPanel>();
            Player.RunUntil(() => missingTyped.state == RunState.Completed);
            Assert.False(missingTyped.EnsureExecutedSuccessful());
            Assert.Null(Client.Window.GetView<ElsaFen.UI.Wait>());
            Player.Frames(10);
            missing = Client.Window.GetOrOpenAsync(typeof(MissingPanel));
            Player.RunUntil(() => missing.state == RunState.Completed);
            Assert.Null(Client.Window.GetView<ElsaFen.UI.Wait>());
        }

        [Fact]
        public void MsgBoxShowsTextAndRunsOkBeforeClosing()
        {
            bool ok = false;
            Client.Window.MsgBox("Title", "Message", () => ok = true);
            Assert.Equal("Title", Get<TMP_Text>("title").text);
            Assert.Equal("Message", Get<TMP_Text>("info").text);
            Assert.Null(GameObject.Find("btn_cancel"));
            // Invoking the button does not run the callback at once: ok stays false until frames
            // run, and one more frame passes before the box's object is gone.
            Get<Button>("btn_entry").onClick.Invoke();
            Assert.False(ok);
            Player.RunUntil(() => ok);
            Player.Frames(1);
            Assert.Null(GameObject.Find("MsgBox(Clone)"));
        }

        [Fact]
        public void MsgBoxWithCancelShownRunsCancelAndCaptionsTheButtons()
        {
            var calls = new List<string>();
            // Passing true shows the cancel button and the last two strings caption OK and cancel;
            // with no title given the title reads Tips.
            Client.Window.MsgBox("Sure?", () => calls.Add("ok"), () => calls.Add("cancel"), true, "Yes", "No");
            Assert.Equal("Tips", Get<TMP_Text>("title").text);
            Assert.Equal("Yes", Get<TMP_Text>("be_text").text);
            Assert.Equal("No", Get<TMP_Text>("bc_text").text);
            Get<Button>("btn_cancel").onClick.Invoke();
            Player.RunUntil(() => GameObject.Find("MsgBox(Clone)") == null);
            // Only the cancel callback ran, once.
            Assert.Equal(new[] { "cancel" }, calls);
        }

        [Fact]
        public void MsgBoxOfOneMessageClosesOnOk()
        {
            Client.Window.MsgBox("Only text");
            Get<Button>("btn_entry").onClick.Invoke();
            Player.RunUntil(() => GameObject.Find("MsgBox(Clone)") == null);
        }

        [Fact]
        public void ToastShowsTheMessageAndClosesItself()
        {
            Client.Window.Toast("Saved");
            Assert.Equal("Saved", Get<TMP_Text>("Text (TMP)").text);
            // The toast is still shown after 60 frames, so it stays up longer than that, and
            // RunUntil then waits for it to close on its own.
            Player.Frames(60);
            Assert.NotNull(GameObject.Find("Toast(Clone)"));
            Player.RunUntil(() => GameObject.Find("Toast(Clone)") == null);
        }

        [Fact]
        public void WaitShowsUntilClosedOrTimedOut()
        {
            // With no timeout the overlay stays through 120 frames until CloseWait, which removes
            // it at once.
            Client.Window.Wait("Loading");
            Assert.Equal("Loading", Get<TMP_Text>("Text (TMP)").text);
            Player.Frames(120);
            Client.Window.CloseWait();
            Assert.Null(GameObject.Find("Wait(Clone)"));

            // With a timeout of 0.5 the overlay closes by itself.
            Client.Window.Wait("Short", 0.5f);
            Player.RunUntil(() => GameObject.Find("Wait(Clone)") == null);

            bool timedOut = false;
            // A callback passed with the timeout runs when it expires, and by then the overlay is
            // gone.
            Client.Window.Wait("Callback", 0.5f, () => timedOut = true);
            Player.RunUntil(() => timedOut);
            Assert.Null(GameObject.Find("Wait(Clone)"));
        }

        [Fact]
        public void UIExtensionBindsControlsAndSetsContent()
        {
            TestPanel panel = Client.Window.GetOrOpen<TestPanel>();
            var got = new List<object>();
            // Each helper finds a child by name, binds or sets it and returns the panel, so the
            // calls chain. The value given after a callback becomes the control's start value, and
            // setting it adds nothing to got, so start values do not fire callbacks.
            panel.OnClick("button", () => got.Add("click"))
                .OnToggleValueChange("toggle", v => got.Add(v), false)
                .OnSliderValueChange("slider", v => got.Add(v), 0.25f)
                .OnInputFieldValueChange("input", v => got.Add(v), "start")
                .OnInputFieldSubmit("tmp_input", v => got.Add("submit " + v))
                .OnDropdownValueChange("dropdown", v => got.Add(v), 1)
                .SetText("label", "plain").SetText("tmp_label", 12)
                .SetSprite("image", "Resources/icon.png").SetTexture2D("raw", "Resources/icon.png")
                .Deactivated("button");
            Assert.Equal(0.25f, Get<Slider>("slider").value);
            Assert.Equal("start", Get<InputField>("input").text);
            Assert.Equal(1, Get<Dropdown>("dropdown").value);
            Assert.Equal("plain", Get<Text>("label").text);
            Assert.Equal("12", Get<TMP_Text>("tmp_label").text);
            Assert.Equal("icon", Get<Image>("image").sprite.name);
            Assert.NotNull(Get<RawImage>("raw").texture);
            Assert.Null(GameObject.Find("button"));
            // Deactivated hid the button so Find missed it; Activated shows it again before it is
            // clicked.
            panel.Activated("button");
            Get<Button>("button").onClick.Invoke();
            Get<Toggle>("toggle").isOn = true;
            Get<Slider>("slider").value = 0.75f;
            Get<InputField>("input").text = "typed";
            Get<TMP_InputField>("tmp_input").onSubmit.Invoke("sent");
            Get<Dropdown>("dropdown").value = 2;
            // got follows the order of the changes above, each firing its callback once; the
            // "submit " entry comes from the TMP input field's onSubmit.
            Assert.Equal(new object[] { "click", true, 0.75f, "typed", "submit sent", 2 }, got);
        }

        [Fact]
        public void ListViewReusesRemovedAndClearedItems()
        {
            TestPanel panel = Client.Window.GetOrOpen<TestPanel>();
            // The list view is taken from the panel's child named list, with item as its second
            // argument; items are keyed by the string given to AddItem and carry its data.
            UIListView list = panel.GetOrAddListView("list", "item");
            GameObject a = list.AddItem("a", 1).item;
            // OnClick binds the child pick of item b and hands the item's data, 2, to the
            // callback.
            list.AddItem("b", 2).OnClick("pick", data => Assert.Equal(2, data));
            Assert.Equal(2, list.GetListViews().Count);
            // Remove deactivates the item's object instead of destroying it, and the next AddItem
            // reuses that object and activates it again.
            list.Remove("a");
            Assert.True(a != null && !a.activeSelf);
            Assert.Same(a, list.AddItem("c", 3).item);
            Assert.True(a.activeSelf);
            Assert.Equal(3, list.GetViewItem("c").data);
            // Clear empties the list but keeps the objects for reuse, as the next AddItem returns
            // object a again.
            list.Clear();
            Assert.Empty(list.GetListViews());
            Assert.Same(a, list.AddItem("d", 4).item);
        }

        [Fact]
        public void OpenAndCloseEasesScaleTheRoot()
        {
            EasedPanel panel = Client.Window.GetOrOpen<EasedPanel>();
            Transform root = panel.GetChild("root").transform;
            // The opening ease starts the root child at zero scale and reaches full scale within
            // 30 frames.
            Assert.Equal(Vector3.zero, root.localScale);
            Player.Frames(30);
            Assert.Equal(Vector3.one, root.localScale);
            Client.Window.CloseView<EasedPanel>();
            // While the closing ease runs the view stays registered; only once the root is back at
            // zero scale is the view gone.
            Assert.Same(panel, Client.Window.GetView<EasedPanel>());
            Player.Frames(30);
            Assert.Equal(Vector3.zero, root.localScale);
            Assert.Null(Client.Window.GetView<EasedPanel>());
        }

        [Fact]
        public void ClearViewClosesEveryWindow()
        {
            Client.Window.GetOrOpen<LoadingWindow>();
            Client.Window.Toast("x");
            // ClearView removes the window and the toast at once, without frames passing.
            Client.Window.ClearView();
            Assert.Null(Client.Window.GetView<LoadingWindow>());
            Assert.Null(GameObject.Find("Toast(Clone)"));
            Assert.Null(GameObject.Find("Loading(Clone)"));
        }
    }
}
