/*
 * Shows a reusable confirmation dialog in one of two layouts: one button, or a pair of yes/no
 * buttons. Awake finds the child widgets, hooks each button to its click handler, hides both
 * layouts and then deactivates the panel. OnParam then picks the layout from the number of
 * arguments, fills the labels and stores the callbacks. Each click runs its stored callback, if
 * one was given, and then hides the panel under the name "SelectPanel".
 */
using System;
using UnityEngine;

namespace SHOOTER
{
    public class SelectPanel : BEventListener
    {
        private GameObject main_panel_;
        private Transform single_panel_;
        private Transform double_panel_;

        private UILabel label_des_;
        private UILabel label_sing_yes_;
        private UILabel label_double_yes_;
        private UILabel label_double_no_;

        /// <summary>
        /// Callbacks for the current showing, cleared on every OnParam so a callback from an
        /// earlier dialog can never fire.
        /// </summary>
        private Action single_func_;
        private Action double_func_yes_;
        private Action double_func_no_;

        public void Awake()
        {
            var lua = transform.GetComponent<LuaUIBehaviour>();
            main_panel_ = gameObject;
            single_panel_ = transform.Find("single_panel");
            double_panel_ = transform.Find("double_panel");
            Transform single_btn = single_panel_.Find("single");

            Transform yes = double_panel_.Find("yes");
            Transform no = double_panel_.Find("no");
            label_des_ = transform.Find("des").GetComponent<UILabel>();

            label_sing_yes_ = single_btn.Find("Label").GetComponent<UILabel>();
            label_double_yes_ = yes.Find("Label").GetComponent<UILabel>();
            label_double_no_ = no.Find("Label").GetComponent<UILabel>();

            lua.AddButtonEvent(single_btn.gameObject, "click", SingleSelect);
            lua.AddButtonEvent(yes.gameObject, "click", DoubleSelectYes);
            lua.AddButtonEvent(no.gameObject, "click", DoubleSelectNo);

            InitUI();
            // The panel starts inactive and is only shown through OnParam.
            gameObject.SetActive(false);
        }

        public void OnDestroy()
        {
        }

        public override void OnParam(params object[] param)
        {
            single_func_ = null;
            double_func_yes_ = null;
            double_func_no_ = null;

            // Three or fewer arguments pick the single layout. For example, ("Quit?", "OK", cb)
            // has 3 and shows one button, while ("Delete?", "Yes", yesCb, "No", noCb) has 5 and
            // shows two.
            if (param.Length <= 3)
            {
                ShowSingleDialog(param);
            }
            else
            {
                ShowDoubleDialog(param);
            }

            GUIRoot.UIEffectScalePos(main_panel_);
        }

        /// <summary>
        /// Argument 0 is the description, argument 1 is the button text and argument 2 is an
        /// optional callback.
        /// </summary>
        public void ShowSingleDialog(params object[] param)
        {
            label_des_.text = (string)param[0];
            label_sing_yes_.text = (string)param[1];

            if (param.Length >= 3)
                single_func_ = (Action)param[2];
            Refresh();
            single_panel_.gameObject.SetActive(true);
            single_panel_.parent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Arguments 0 to 2 are required. The "no" label (argument 3) and the "no" callback
        /// (argument 4) are optional, so a four-argument call gives a "no" button that only closes
        /// the panel.
        /// </summary>
        public void ShowDoubleDialog(params object[] param)
        {
            label_des_.text = (string)param[0];
            label_double_yes_.text = (string)param[1];
            double_func_yes_ = (Action)param[2];

            if (param.Length > 3)
                label_double_no_.text = (string)param[3];

            if (param.Length > 4)
                double_func_no_ = (Action)param[4];

            Refresh();
            double_panel_.gameObject.SetActive(true);
            double_panel_.parent.gameObject.SetActive(true);
        }

        public void SingleSelect(GameObject obj)
        {
            // The callback runs before the panel is hidden, so it still sees the panel as open.
            if (single_func_ != null) single_func_();
            GUIRoot.HideGUI("SelectPanel");
        }

        public void DoubleSelectYes(GameObject obj)
        {
            if (double_func_yes_ != null) double_func_yes_();
            GUIRoot.HideGUI("SelectPanel");
        }

        public void DoubleSelectNo(GameObject obj)
        {
            if (double_func_no_ != null) double_func_no_();
            GUIRoot.HideGUI("SelectPanel");
        }

        public void InitUI()
        {
            double_panel_.gameObject.SetActive(false);
            single_panel_.gameObject.SetActive(false);
        }

        public void Refresh()
        {
            // Called after the description text changes, so the label is processed again for its
            // new text.
            label_des_.ProcessText();
        }
    }
}
