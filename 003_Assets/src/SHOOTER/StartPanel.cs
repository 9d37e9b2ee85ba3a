/*
 * Runs the login screen: Awake fills the inputs from PlayerPrefs and loads any stored token,
 * OnParam can switch to token login, and Login saves the account name, keeps the password only in
 * memory and hands off to LoginPanel. AppFacade.IsToke decides which path Login takes; once
 * OnParam sets it, nothing in this class clears it.
 */
using UnityEngine;

namespace SHOOTER
{
    /// <summary>
    /// 开始界面(登录状态 ss_login 显示). 输入账号密码(账号存在 PlayerPrefs, 密码只留在内存, 由 getPassword 给出), 点登录后由 LoginPanel 连接服务器登录.
    /// 令牌登录(AppFacade.IsToke)时 getToken 给出令牌.
    /// </summary>
    public class StartPanel : BEventListener
    {
        public static StartPanel Instance;

        private LuaUIBehaviour lua_script_;
        private UIInput username_input_;
        private UIInput password_input_;
        private string token_ = "";
        private string password_ = "";

        void Awake()
        {
            Instance = this;
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();

            Transform username = transform.Find("username");
            Transform password = transform.Find("password");
            Transform login_btn = transform.Find("login_btn");
            if (username != null)
            {
                username_input_ = username.GetComponent<UIInput>();
                username_input_.value = PlayerPrefs.GetString("username");
            }
            if (password != null)
            {
                password_input_ = password.GetComponent<UIInput>();
                password_input_.inputType = UIInput.InputType.Password;
                // GetString returns an empty string for a missing key, and Login deletes this key,
                // so after the first login the field starts empty.
                password_input_.value = PlayerPrefs.GetString("password");
            }
            if (login_btn != null)
            {
                lua_script_.AddButtonEvent(login_btn.gameObject, "click", Click);
            }
            // A token saved under UserToke is loaded here but does not by itself set
            // AppFacade.IsToke; only OnParam does.
            token_ = PlayerPrefs.GetString("UserToke");
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// 参数: 登录令牌(可选). 有令牌时改用令牌登录.
        /// </summary>
        public override void OnParam(params object[] param)
        {
            // A null, missing, non-string or empty first argument is ignored and leaves the
            // current token and mode unchanged.
            if (param != null && param.Length > 0 && param[0] is string token && token != "")
            {
                token_ = token;
                AppFacade.IsToke = true;
            }
        }

        public void Click(GameObject obj)
        {
            if (obj.name == "login_btn")
            {
                Login();
            }
        }

        /// <summary>
        /// 保存账号并登录; 密码不存盘(以前存下的明文也删掉).
        /// </summary>
        public void Login()
        {
            if (!AppFacade.IsToke)
            {
                // The account name is trimmed but the password is taken as typed; without an input
                // field, each falls back to its PlayerPrefs value.
                string username = username_input_ != null ? username_input_.value.Trim() : PlayerPrefs.GetString("username");
                string password = password_input_ != null ? password_input_.value : PlayerPrefs.GetString("password");
                PlayerPrefs.SetString("username", username);
                // Any password stored earlier is removed before Save writes the prefs to disk.
                PlayerPrefs.DeleteKey("password");
                password_ = password;
                PlayerPrefs.Save();
            }
            // In token mode the inputs are skipped entirely, so password_ keeps whatever an
            // earlier account login left, or the empty string.
            GUIRoot.ShowGUI<MaskPanel>("MaskPanel");
            LoginPanel.Instance.Init();
        }

        /// <summary>
        /// 令牌登录用的令牌.
        /// </summary>
        public string getToken()
        {
            return token_;
        }

        /// <summary>
        /// 账号登录用的密码(登录时输入的).
        /// </summary>
        public string getPassword()
        {
            return password_;
        }
    }
}
