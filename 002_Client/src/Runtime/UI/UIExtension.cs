/*
 * Fluent helpers on UIWindow that find a child by name through GetChild, then bind its events, set
 * its text or image, or toggle it. The binding and setter methods throw ArgumentNullException for
 * a null window, do nothing when the child or the expected component is missing, and return the
 * window so calls can chain. Event binders clear the event's earlier runtime listeners before
 * adding one, so binding again replaces the handler. The value-change binders also set a starting
 * value without notifying. Where both kinds exist, the TextMeshPro component is tried before the
 * legacy uGUI one.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ElsaFen
{
    public static class UIExtension
    {
        /// <summary>
        /// Returns null rather than throwing when the window or the named child is missing.
        /// </summary>
        public static T GetComponent<T>(this UIWindow window, string name) where T : UnityEngine.Component
        {
            if (window == null || window.gameObject is null)
            {
                return null;
            }
            GameObject go = window.GetChild(name);
            if (go is null)
            {
                return null;
            }
            return go.GetComponent<T>();
        }

        public static T GetOrAddComponent<T>(this UIWindow window, string name) where T : UnityEngine.Component
        {
            // Reuses the lookup above; the == null check uses Unity's overloaded equality for
            // components.
            T component = window.GetComponent<T>(name);
            if (component == null)
            {
                GameObject go = window.GetChild(name);
                if (go is null)
                {
                    return null;
                }
                // Adds a component only when the child has no T, so an existing one is never
                // duplicated.
                component = go.AddComponent<T>();
            }
            return component;
        }

        public static T AddComponent<T>(this UIWindow window, string name) where T : UnityEngine.Component
        {
            // Same as GetOrAddComponent: an existing component is returned instead of a second one
            // being added.
            return window.GetOrAddComponent<T>(name);
        }

        public static UIWindow OnClick(this UIWindow view, string name, UnityAction action, string clickSoundPath = "")
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go is null)
            {
                return view;
            }
            Button btnTemp = go.GetComponent<Button>();
            if (btnTemp)
            {
                // RemoveAllListeners drops listeners added from code earlier; listeners set up in
                // the Inspector stay attached.
                btnTemp.onClick.RemoveAllListeners();
                btnTemp.onClick.AddListener(() =>
                {
                    // The sound plays before the action, and only when a sound path was given.
                    if (!clickSoundPath.IsNullOrEmpty())
                    {
                        Client.Music.PlayOneShortEffectSound(clickSoundPath);
                    }
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        // An exception from the handler is logged through
                        // Client.Console.WriteError and not rethrown, so it does not propagate out
                        // of the button's click event.
                        Client.Console.WriteError(e);
                    }
                });
            }
            return view;
        }

        public static UIWindow OnClick(this UIWindow view, string name, UnityAction<object> action, object args, string clickSoundPath = "")
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            // Forwards to the generic overload with T as object.
            return view.OnClick<object>(name, action, args, clickSoundPath);
        }

        public static UIWindow OnClick<T>(this UIWindow view, string name, UnityAction<T> action, T args, string clickSoundPath = "")
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            // args is captured at binding time, so every click passes that same value. The wrapped
            // call goes through the plain OnClick, which handles listener clearing, the sound and
            // error logging.
            return view.OnClick(name, () =>
            {
                action(args);
            }, clickSoundPath);
        }

        public static UIWindow OnSliderValueChange(this UIWindow view, string name, UnityAction<object> action, float value = 0.0f)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            Slider sld = go.GetComponent<Slider>();
            if (sld)
            {
                sld.onValueChanged.RemoveAllListeners();
                // The slider's float is boxed to object before it reaches the handler.
                sld.onValueChanged.AddListener((float args) =>
                {
                    action(args);
                });
                // The starting value is applied after binding but without notification, so the new
                // handler does not fire for it; value defaults to 0.
                sld.SetValueWithoutNotify(value);
                return view;
            }
            return view;
        }

        public static UIWindow OnInputFieldValueChange(this UIWindow view, string name, UnityAction<string> action, string defaultvalue = "")
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            // TMP_InputField is checked first. When it is present, a legacy InputField on the same
            // object is left untouched.
            TMP_InputField input = go.GetComponent<TMP_InputField>();
            if (input)
            {
                input.onValueChanged.RemoveAllListeners();
                input.onValueChanged.AddListener((string args) =>
                {
                    action(args);
                });
                // Sets the text without firing onValueChanged; the default "" clears any existing
                // text.
                input.SetTextWithoutNotify(defaultvalue);
                return view;
            }
            InputField inputField = go.GetComponent<InputField>();
            if (inputField)
            {
                inputField.onValueChanged.RemoveAllListeners();
                inputField.onValueChanged.AddListener((string args) =>
                {
                    action(args);
                });
                inputField.SetTextWithoutNotify(defaultvalue);
                return view;
            }
            return view;
        }

        public static UIWindow OnInputFieldSubmit(this UIWindow view, string name, UnityAction<string> action, string defaultvalue = "")
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            TMP_InputField input = go.GetComponent<TMP_InputField>();
            if (input)
            {
                // Same shape as the value-change binder but on the submit event, and the text is
                // still reset to defaultvalue without notification.
                input.onSubmit.RemoveAllListeners();
                input.onSubmit.AddListener((string args) =>
                {
                    action(args);
                });
                input.SetTextWithoutNotify(defaultvalue);
                return view;
            }
            InputField inputField = go.GetComponent<InputField>();
            if (inputField)
            {
                inputField.onSubmit.RemoveAllListeners();
                inputField.onSubmit.AddListener((string args) =>
                {
                    action(args);
                });
                inputField.SetTextWithoutNotify(defaultvalue);
                return view;
            }
            return view;
        }

        public static UIWindow OnInputFieldEndEdit(this UIWindow view, string name, UnityAction<string> action, string defaultvalue = "")
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            TMP_InputField input = go.GetComponent<TMP_InputField>();
            if (input)
            {
                // Binds the end-of-edit event. The text is again reset to defaultvalue without
                // firing the handler.
                input.onEndEdit.RemoveAllListeners();
                input.onEndEdit.AddListener((string args) =>
                {
                    action(args);
                });
                input.SetTextWithoutNotify(defaultvalue);
                return view;
            }
            InputField inputField = go.GetComponent<InputField>();
            if (inputField)
            {
                inputField.onEndEdit.RemoveAllListeners();
                inputField.onEndEdit.AddListener((string args) =>
                {
                    action(args);
                });
                inputField.SetTextWithoutNotify(defaultvalue);
                return view;
            }
            return view;
        }

        public static UIWindow OnDropdownValueChange(this UIWindow view, string name, UnityAction<object> action, int value = 0)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            TMP_Dropdown drop = go.GetComponent<TMP_Dropdown>();
            if (drop)
            {
                drop.onValueChanged.RemoveAllListeners();
                // The selected option index is boxed to object before it reaches the handler.
                drop.onValueChanged.AddListener((int args) =>
                {
                    action(args);
                });
                // Selects the option without firing the handler; the default 0 picks the first
                // option.
                drop.SetValueWithoutNotify(value);
                return view;
            }
            Dropdown dropdown = go.GetComponent<Dropdown>();
            if (dropdown)
            {
                dropdown.onValueChanged.RemoveAllListeners();
                dropdown.onValueChanged.AddListener((int args) =>
                {
                    action(args);
                });
                dropdown.SetValueWithoutNotify(value);
                return view;
            }
            return view;
        }

        public static UIWindow OnToggleValueChange(this UIWindow view, string name, UnityAction<bool> action, bool value = false)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle)
            {
                toggle.onValueChanged.RemoveAllListeners();
                toggle.onValueChanged.AddListener((bool args) =>
                {
                    action(args);
                });
                // Sets the on state without firing the handler; the default is off.
                toggle.SetIsOnWithoutNotify(value);
                return view;
            }
            return view;
        }

        public static UIWindow SetText(this UIWindow view, GameObject gameObject, object value)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            if (gameObject == null)
            {
                return view;
            }
            // TMP_Text is the base of both TextMeshPro text components, so either kind is found
            // here before the legacy Text.
            TMP_Text text = gameObject.GetComponent<TMP_Text>();
            if (text)
            {
                // A null value sets the text to null; anything else goes through ToString, so 42
                // becomes "42".
                text.text = value?.ToString();
                return view;
            }
            Text uiText = gameObject.GetComponent<Text>();
            if (uiText)
            {
                uiText.text = value?.ToString();
                return view;
            }
            return view;
        }

        public static UIWindow SetText(this UIWindow view, string name, object value)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            // Same component order as the GameObject overload, after the child is resolved by
            // name.
            TMP_Text text = go.GetComponent<TMP_Text>();
            if (text)
            {
                text.text = value?.ToString();
                return view;
            }
            Text uiText = go.GetComponent<Text>();
            if (uiText)
            {
                uiText.text = value?.ToString();
            }
            return view;
        }

        public static UIWindow SetSprite(this UIWindow view, string name, Sprite sprite)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            Image image = go.GetComponent<Image>();
            // A child without an Image is skipped.
            if (image == null)
            {
                return view;
            }
            image.sprite = sprite;
            return view;
        }

        public static UIWindow SetTexture2D(this UIWindow view, string name, Texture2D texture)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            // Uses RawImage rather than Image, because RawImage takes a Texture rather than a
            // Sprite.
            RawImage image = go.GetComponent<RawImage>();
            if (image == null)
            {
                return view;
            }
            image.texture = texture;
            return view;
        }

        public static UIWindow SetSprite(this UIWindow view, string name, string sprite)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            // The string goes to the GameObject extension SetSprite; this wrapper only resolves
            // the child and handles the null cases.
            go.SetSprite(sprite);
            return view;
        }

        public static UIWindow SetTexture2D(this UIWindow view, string name, string texture)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            // The string goes to the GameObject extension SetTexture2D; this wrapper only resolves
            // the child.
            go.SetTexture2D(texture);
            return view;
        }

        public static UIWindow SetSpriteAsync(this UIWindow view, string name, string sprite)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            // Returns right after handing the string to SetSpriteAsync and does not wait for any
            // result.
            go.SetSpriteAsync(sprite);
            return view;
        }

        public static UIWindow SetTexture2DAsync(this UIWindow view, string name, string texture)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go == null)
            {
                return view;
            }
            // Returns right after handing the string to SetTexture2DAsync and does not wait for
            // any result.
            go.SetTexture2DAsync(texture);
            return view;
        }

        public static UIListView GetOrAddListView(this UIWindow view, string name, string tempName)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            // This call binds to UIWindow's internal instance method, because C# chooses an
            // accessible instance method over an extension, so the wrapper does not call itself.
            return view.GetOrAddListView(name, tempName);
        }

        public static UIListView GetListView(this UIWindow view, string name)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            // Also binds to the internal instance method, which returns null for an unknown name.
            return view.GetListView(name);
        }

        public static UIWindow RemoveListView(this UIWindow view, string name)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            // Binds to the internal method, which disposes and drops the named list view and
            // ignores unknown names.
            return view.RemoveListView(name);
        }

        public static UIWindow ToLayer(this UIWindow view, int layer)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            // The layer change is delegated to UILayer.To.
            UI.UILayer.To(view, layer);
            return view;
        }

        public static UIWindow Activated(this UIWindow view, string name)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go != null)
            {
                // A missing child is ignored.
                go.SetActive(true);
            }
            return view;
        }

        public static UIWindow Deactivated(this UIWindow view, string name)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            GameObject go = view.GetChild(name);
            if (go != null)
            {
                // A missing child is ignored.
                go.SetActive(false);
            }
            return view;
        }
    }
}
