/*
 * Builds avatar widgets by cloning named template children of this panel and filling in the avatar
 * sprite, an optional frame sprite and a sex marker from config tables. Awake indexes the children
 * by name. The GetAvatar variants return a new clone, or null for an unknown name, and
 * ModifyAvatar applies the same icon and frame steps to an existing widget. Atlases come from
 * IconPanel.Instance, which must exist before any of these calls. GetAvatarIconUrl applies a
 * downloaded texture to a sprite waiting on that URL.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SHOOTER
{
    public class AvaIconPanel : BEventListener
    {
        public static AvaIconPanel Instance = null;

        LuaUIBehaviour lua_script_;
        /// <summary>
        /// Template objects keyed by child name, filled in Awake.
        /// </summary>
        Dictionary<string, GameObject> avatar_list_;
        /// <summary>
        /// Sprites waiting for a download, keyed by URL; an entry is removed once its texture
        /// arrives.
        /// </summary>
        Dictionary<string, UISprite> www_avatar_;
        /// <summary>
        /// Downloaded textures by URL; a later download for the same URL replaces the earlier one.
        /// </summary>
        Dictionary<string, Texture2D> url_avatar_;
        /// <summary>
        /// Sprite names for the keys 1 and 2; looking up any other key throws KeyNotFoundException.
        /// </summary>
        Dictionary<int, string> sex_icon_;

        public AvaIconPanel()
        {
            avatar_list_ = new Dictionary<string, GameObject>();
            www_avatar_ = new Dictionary<string, UISprite>();
            url_avatar_ = new Dictionary<string, Texture2D>();

            sex_icon_ = new Dictionary<int, string>();
            sex_icon_.Add(1, "boy_icon");
            sex_icon_.Add(2, "girl_icon");
        }

        public void Awake()
        {
            Instance = this;
            lua_script_ = transform.GetComponent<LuaUIBehaviour>();
            if (transform.childCount > 0)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    // Children with the same name overwrite one another, so the last one wins.
                    avatar_list_[transform.GetChild(i).name] = transform.GetChild(i).gameObject;
                }
            }
        }

        public void OnDestroy()
        {
            avatar_list_.Clear();
            Instance = null;
        }

        /// <summary>
        /// Works like the non-generic overload, except that the click is registered through
        /// t.RegisterOnClick, so t must be non-null whenever click_fun is given.
        /// </summary>
        public GameObject GetAvatar<T>(string avatar_name, int avatar_id,string avatar_url, int? frame = null,T t=null,UIEventListener.VoidDelegate click_fun = null) where T:BEventListener
        {
            if (avatar_list_.ContainsKey(avatar_name))
            {
                GameObject avatar_ = LuaHelper.Instantiate(avatar_list_[avatar_name].gameObject);

                UISprite avatar_sprite = avatar_.transform.Find("avatar").GetComponent<UISprite>();
                // With frame null, GetValueOrDefault passes 0, but the row it returns is used only
                // when frame has a value.
                t_toukuang tou_kuang = Config.get_t_toukuang(frame.GetValueOrDefault());
                t_avatar icon_ = GetIcon(avatar_sprite, avatar_id, avatar_url);

                // If there is no avatar row, the sprite keeps whatever the template shows.
                if (icon_ != null)
                {
                    avatar_sprite.atlas = IconPanel.Instance.GetAltas(icon_.icon);
                    avatar_sprite.spriteName = icon_.icon;
                }
                if (click_fun != null)
                {
                    GameObject avatar = avatar_.transform.Find("avatar").gameObject;

                    t.RegisterOnClick(avatar,click_fun);
                }

                if (frame != null)
                {
                    UISprite avatar_frame = avatar_.transform.Find("frame").GetComponent<UISprite>();
                    avatar_frame.atlas = IconPanel.Instance.GetAltas(tou_kuang.big_icon);
                    avatar_frame.spriteName = tou_kuang.big_icon;
                    // social_res frames keep their template size; all others are resized to the
                    // sprite's native size.
                    if(avatar_name != "social_res")
                        avatar_frame.MakePixelPerfect();
                }
				
                // These overloads always hide the sex marker if the clone has one.
                Transform sex = avatar_.transform.Find("sex");
                if (sex != null)
                {
                    sex.gameObject.SetActive(false);
                }
                return avatar_;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The click goes through lua_script_.AddButtonEvent, wrapped in a lambda that forwards the
        /// clicked object to click_fun.
        /// </summary>
        public GameObject GetAvatar(string avatar_name, UIEventListener.VoidDelegate click_fun = null, int avatar_id = 1, string avatar_url = "", int? frame = null)
        {
            if (avatar_list_.ContainsKey(avatar_name))
            {

                GameObject avatar_ = LuaHelper.Instantiate(avatar_list_[avatar_name].gameObject);
                UISprite avatar_sprite = avatar_.transform.Find("avatar").GetComponent<UISprite>();
                t_toukuang tou_kuang = Config.get_t_toukuang(frame.GetValueOrDefault());
                t_avatar icon_ = GetIcon(avatar_sprite, avatar_id, avatar_url);

                if (icon_ != null)
                {
                    avatar_sprite.atlas = IconPanel.Instance.GetAltas(icon_.icon);
                    avatar_sprite.spriteName = icon_.icon;
                }
                if (click_fun != null)
                {

                    GameObject avatar = avatar_.transform.Find("avatar").gameObject;
                    lua_script_.AddButtonEvent(avatar.gameObject, "click", (GameObject obj) =>
                    {
                        if (click_fun != null)
                        {
                            click_fun(obj);
                        }
                    });
                }

                if (frame != null)
                {
                    UISprite avatar_frame = avatar_.transform.Find("frame").GetComponent<UISprite>();
                    avatar_frame.atlas = IconPanel.Instance.GetAltas(tou_kuang.big_icon);
                    avatar_frame.spriteName = tou_kuang.big_icon;
                    if (avatar_name != "social_res")
                        avatar_frame.MakePixelPerfect();
                }

                Transform sex = avatar_.transform.Find("sex");
                if (sex != null)
                {
                    sex.gameObject.SetActive(false);
                }
                return avatar_;
            }
            else
            {
                return null;
            }
        }

        public GameObject GetAvatarSex(string avatar_name, UIEventListener.VoidDelegate click_fun = null, int avatar_id = 1, string avatar_url = "", int? frame = null, int sex = 0)
        {
            if (avatar_list_.ContainsKey(avatar_name))
            {

                GameObject avatar_ = LuaHelper.Instantiate(avatar_list_[avatar_name].gameObject);
                UISprite avatar_sprite = avatar_.transform.Find("avatar").GetComponent<UISprite>();
                t_toukuang tou_kuang = Config.get_t_toukuang(frame.GetValueOrDefault());
                t_avatar icon_ = GetIcon(avatar_sprite, avatar_id, avatar_url);

                if (icon_ != null)
                {
                    avatar_sprite.atlas = IconPanel.Instance.GetAltas(icon_.icon);
                    avatar_sprite.spriteName = icon_.icon;
                }
                if (click_fun != null)
                {

                    Transform avatar = avatar_.transform.Find("avatar");
                    lua_script_.AddButtonEvent(avatar.gameObject, "click", (GameObject obj) =>
                    {
                        if (click_fun != null)
                        {
                            click_fun(obj);
                        }
                    });
                }

                if (frame != null)
                {
                    UISprite avatar_frame = avatar_.transform.Find("frame").GetComponent<UISprite>();
                    avatar_frame.atlas = IconPanel.Instance.GetAltas(tou_kuang.big_icon);
                    avatar_frame.spriteName = tou_kuang.big_icon;
                    if (avatar_name != "social_res")
                        avatar_frame.MakePixelPerfect();
                }

                // With sex 0 the marker stays visible and gets sex_icon_[1]; any other value hides
                // the marker.
                if (sex != 0)
                {
                    Transform sex_tr = avatar_.transform.Find("sex");
                    if (sex_tr != null)
                    {
                        sex_tr.gameObject.SetActive(false);
                    }
                }else
                {
                    avatar_.transform.Find("sex").GetComponent<UISprite>().spriteName = sex_icon_[sex+1];
                }

                return avatar_;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Updates an existing widget in place and ignores a null transform. The frame is always
        /// made pixel-perfect here. A nonzero sex looks up sex_icon_[sex + 1], so sex 1 selects key
        /// 2, and any key other than 1 or 2 throws.
        /// </summary>
        public void ModifyAvatar(Transform avatar_t, int avatar_, string avatar_url, int? frame = null, int sex = 0)
        {
            if (avatar_t != null)
            {
                UISprite avatar_sprite = avatar_t.Find("avatar").GetComponent<UISprite>();
                t_toukuang tou_kuang = Config.get_t_toukuang(frame.GetValueOrDefault());
                t_avatar icon_ = GetIcon(avatar_sprite, avatar_, avatar_url);

                if (icon_ != null)
                {
                    avatar_sprite.atlas = IconPanel.Instance.GetAltas(icon_.icon);
                    avatar_sprite.spriteName = icon_.icon;
                }
                if (frame != null)
                {
                    UISprite avatar_frame = avatar_t.Find("frame").GetComponent<UISprite>();
                    avatar_frame.atlas = IconPanel.Instance.GetAltas(tou_kuang.big_icon);
                    avatar_frame.spriteName = tou_kuang.big_icon;
                    avatar_frame.MakePixelPerfect();
                }

                if (sex != 0)
                {
                    Transform sex_tr = avatar_t.Find("sex");
                    sex_tr.GetComponent<UISprite>().spriteName = sex_icon_[sex+1];
                }
            }

        }

        /// <summary>
        /// Looks up the avatar by id only; the sprite and URL arguments are not read.
        /// </summary>
        public t_avatar GetIcon(UISprite avatar_t, int avatar, string avatar_url)
        {
            return Config.get_t_avatar(avatar);
        }


        public void GetAvatarIconUrl(WWW www)
        {
            if (www_avatar_.ContainsKey(www.url))
            {
                www_avatar_[www.url].mainTexture = www.texture;
                www_avatar_.Remove(www.url);
                if (url_avatar_.ContainsKey(www.url))
                {
                    url_avatar_[www.url] = www.texture;
                }
                else
                {
                    url_avatar_.Add(www.url, www.texture);
                }
            }
        }

        public void Refresh()
        {
        }
       
    }
}
