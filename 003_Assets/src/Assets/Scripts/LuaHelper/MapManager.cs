/*
 * Loads scenes through a coroutine and moves the scene's main camera. Once loading ends, the
 * coroutine records the scene name, stops any camera glide and runs the callback. SetTargetCam
 * sets a target and the moving_ flag, and Update eases the camera toward it each frame; SetInitCam
 * and SetVCam place the camera at once and clear the flag, cancelling a running glide.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 场景管理器. 异步加载场景(加载完成后下一帧起回调), 以及场景主相机的位置.
    /// </summary>
    public class MapManager : MonoBehaviour
    {
        /// <summary>
        /// Kept after the load finishes; it is null only until the first LoadScene.
        /// </summary>
        private AsyncOperation load_op_;
        private string cur_scene_ = "";
        private Vector3 target_pos_;
        private bool moving_ = false;

        /// <summary>
        /// 相机移向目标位置的速度(每秒趋近的比例).
        /// </summary>
        public float cam_speed = 5f;

        public string cur_scene
        {
            get { return cur_scene_; }
        }

        /// <summary>
        /// 异步加载场景, 完成后调用 func.
        /// </summary>
        public void LoadScene(string name, Action func)
        {
            StartCoroutine(Load(name, func));
        }

        private IEnumerator Load(string name, Action func)
        {
            load_op_ = SceneManager.LoadSceneAsync(name);
            yield return load_op_;
            cur_scene_ = name;
            // A target from the previous scene's camera would otherwise keep moving the new one.
            moving_ = false;
            if (func != null)
            {
                func();
            }
        }

        /// <summary>
        /// 当前场景加载进度 0-1(没有在加载时为 1).
        /// </summary>
        public float LoadProgress()
        {
            return load_op_ == null ? 1f : load_op_.progress;
        }

        /// <summary>
        /// 场景主相机, 没有时创建.
        /// </summary>
        public Camera GetCamera()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                cam = go.AddComponent<Camera>();
            }
            return cam;
        }

        /// <summary>
        /// 设置相机初始位置和角度. mode: 1 大厅, 2 战斗.
        /// </summary>
        public void SetInitCam(float x, float y, float z, float rx, float ry, float rz, int mode)
        {
            Camera cam = GetCamera();
            cam.transform.position = new Vector3(x, y, z);
            cam.transform.eulerAngles = new Vector3(rx, ry, rz);
            // Target matched to the new position and the flag cleared, so Update leaves the camera
            // here.
            target_pos_ = cam.transform.position;
            moving_ = false;
        }

        /// <summary>
        /// 相机平滑移向一个位置.
        /// </summary>
        public void SetTargetCam(float x, float y, float z)
        {
            target_pos_ = new Vector3(x, y, z);
            moving_ = true;
        }

        /// <summary>
        /// 相机立即到一个位置.
        /// </summary>
        public void SetVCam(float x, float y, float z)
        {
            target_pos_ = new Vector3(x, y, z);
            GetCamera().transform.position = target_pos_;
            moving_ = false;
        }

        /// <summary>
        /// 设置相机角度.
        /// </summary>
        public void SetCurCam(float rx, float ry, float rz)
        {
            // Local angles equal world angles unless the camera has a parent.
            GetCamera().transform.localEulerAngles = new Vector3(rx, ry, rz);
        }

        void Update()
        {
            if (!moving_)
            {
                return;
            }
            // Update uses Camera.main without creating one; with no camera the glide simply stops.
            Camera cam = Camera.main;
            if (cam == null)
            {
                moving_ = false;
                return;
            }
            Vector3 pos = cam.transform.position;
            if (Vector3.Distance(pos, target_pos_) < 0.001f)
            {
                cam.transform.position = target_pos_;
                moving_ = false;
                return;
            }
            // Each frame covers cam_speed * deltaTime of the remaining distance: with 5 and 0.02 s
            // that is 0.1, so 10 units away moves 1 unit, leaving 9. Clamp01 caps the factor at 1,
            // so a long frame lands on the target instead of overshooting.
            cam.transform.position = pos + (target_pos_ - pos) * Mathf.Clamp01(cam_speed * Time.deltaTime);
        }
    }
}
