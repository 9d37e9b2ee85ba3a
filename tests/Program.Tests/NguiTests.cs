using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The NGUI stand-in: values kept, events raised, layout and tweens run on the player loop.</summary>
    public class NguiTests
    {
        [Fact]
        public void ClickReachesTheListenerOfTheObject()
        {
            GameObject go = new GameObject("btn");
            List<string> seen = new List<string>();
            UIEventListener.Get(go).onClick = obj => seen.Add("click " + obj.name);
            UIEventListener.Get(go).onPress = (obj, down) => seen.Add(down ? "down" : "up");

            UIEventListener.Get(go).Click();

            Assert.Equal(new[] { "down", "up", "click btn" }, seen);
            Assert.Same(go.GetComponent<UIEventListener>(), UIEventListener.Get(go));
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void AnInactiveObjectTakesNoClick()
        {
            GameObject go = new GameObject("btn");
            int clicks = 0;
            UIEventListener.Get(go).onClick = obj => clicks++;
            go.SetActive(false);

            UIEventListener.Get(go).Click();

            Assert.Equal(0, clicks);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void InputValidatesShowsItsTextAndRaisesItsEvents()
        {
            GameObject go = new GameObject("input");
            GameObject labelObject = new GameObject("Label");
            labelObject.transform.SetParent(go.transform);
            labelObject.AddComponent<UILabel>().text = "type here";
            UIInput input = go.AddComponent<UIInput>();
            input.validation = UIInput.Validation.Integer;
            input.characterLimit = 4;
            int changes = 0, submits = 0;
            input.onChange.Add(new EventDelegate(() => changes++));
            EventDelegate.Add(input.onSubmit, () => submits++);

            input.value = "12a345";
            input.Submit();

            Assert.Equal("1234", input.value);
            Assert.Equal("1234", input.label.text);
            Assert.Equal(1, changes);
            Assert.Equal(1, submits);
            input.value = "";
            Assert.Equal("type here", input.label.text);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void EventDelegatesOfTheSameCallbackAreEqual()
        {
            int calls = 0;
            EventDelegate.Callback call = () => calls++;
            List<EventDelegate> list = new List<EventDelegate> { new EventDelegate(call) };

            list.Remove(new EventDelegate(call));

            Assert.Empty(list);
        }

        [Fact]
        public void SliderClampsAndRaisesOnChange()
        {
            GameObject go = new GameObject("slider");
            UISlider slider = go.AddComponent<UISlider>();
            float seen = -1;
            slider.onChange.Add(new EventDelegate(() => seen = UIProgressBar.current.value));

            slider.value = 2f;

            Assert.Equal(1f, slider.value);
            slider.value = 0.25f;
            Assert.Equal(0.25f, seen);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void GridPlacesActiveChildrenInCells()
        {
            GameObject go = new GameObject("grid");
            UIGrid grid = go.AddComponent<UIGrid>();
            grid.cellWidth = 100;
            grid.cellHeight = 50;
            grid.maxPerLine = 2;
            for (int i = 0; i < 4; i++)
            {
                new GameObject("item" + i).transform.SetParent(go.transform);
            }
            go.transform.GetChild(1).gameObject.SetActive(false);

            grid.Reposition();

            Assert.Equal(new Vector3(0, 0, 0), go.transform.GetChild(0).localPosition);
            Assert.Equal(new Vector3(100, 0, 0), go.transform.GetChild(2).localPosition);
            Assert.Equal(new Vector3(0, -50, 0), go.transform.GetChild(3).localPosition);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void TweensRunOnThePlayerLoopAndFinish()
        {
            GameObject go = new GameObject("panel");
            UIPanel panel = go.AddComponent<UIPanel>();
            bool finished = false;
            TweenPosition move = TweenPosition.Begin(go, 0.2f, new Vector3(100, 0, 0));
            move.AddOnFinished(() => finished = true);
            TweenAlpha fade = TweenAlpha.Begin(go, 0.2f, 0f);

            Player.Frames(30);

            Assert.True(finished);
            Assert.False(move.enabled);
            Assert.Equal(new Vector3(100, 0, 0), go.transform.localPosition);
            Assert.Equal(0f, panel.alpha);
            Assert.False(fade.enabled);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void ScrollViewMovesItsContentAgainstTheClipOffset()
        {
            GameObject go = new GameObject("view");
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.SetRect(0, 0, 200, 100);
            UIScrollView view = go.AddComponent<UIScrollView>();
            view.movement = UIScrollView.Movement.Vertical;
            int finished = 0;
            view.onDragFinished = () => finished++;

            view.Drag(new Vector2(5, 30));
            view.Press(false);

            Assert.Equal(new Vector3(0, 30, 0), go.transform.localPosition);
            Assert.Equal(new Vector2(0, -30), panel.clipOffset);
            Assert.Equal(1, finished);
            Object.DestroyImmediate(go);
        }

        [Fact]
        public void LabelMeasuresItsTextWithoutMarkup()
        {
            GameObject go = new GameObject("label");
            UILabel label = go.AddComponent<UILabel>();
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            label.fontSize = 20;

            label.text = "[ff0000]abcd[-]";

            Assert.Equal(40, label.width);
            Assert.Equal(40, NGUIText.CalculatePrintedWidth(null, 20, "abcd"));
            Object.DestroyImmediate(go);
        }
    }
}
