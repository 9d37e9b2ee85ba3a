/*
 * Runs a batch of package downloads with up to ten in flight at once and reports their combined
 * progress. Create queues one DownloadContext per package and starts OnStartDownload, which fills
 * the download slots and then waits until the batch is done. Each finished download, successful or
 * not, moves from the downloading list to the completion list and calls OnStartNext. OnStartNext
 * starts the next queued file or, once nothing is queued or running, publishes the completed
 * downloads as the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ElsaFen.Execute;
using ElsaFen.Resource;

namespace ElsaFen.Transport
{
    /// <summary>
    /// 多文件下载管理
    /// </summary>
    public class MultiFileDownload : Runnable<List<DownloadContext>>, IDisposable
    {
        /// <summary>
        /// 每次下载个数
        /// </summary>
        private const int MAX_DOWNLOAD_COUNT = 10;
        /// <summary>
        /// 正在下载
        /// </summary>
        private List<DownloadContext> downloading = new List<DownloadContext>();
        /// <summary>
        /// 等待队列
        /// </summary>
        private Queue<DownloadContext> waitingList = new Queue<DownloadContext>();
        /// <summary>
        /// 下载完成
        /// </summary>
        private List<DownloadContext> download_completion = new List<DownloadContext>();
        /// <summary>
        /// 下载状态
        /// </summary>
        private DownloadState downloadState;
        /// <summary>
        /// 下载回调
        /// </summary>
        private Action<float> progres_callback;

        /// <summary>
        /// 创建多文件下载管理
        /// </summary>
        /// <param name="files"></param>
        public static MultiFileDownload Create(params PackageInfo[] files)
        {
            // The runnable is keyed by the concatenated package names. When TryGetOrCreate reports
            // one already under that key, it is returned as is and nothing is queued again.
            if (Client.Running.TryGetOrCreate("[MULTI DOWNLOAD]" + string.Join("", files.Select(x => { return x.name; })), out MultiFileDownload download))
            {
                return download;
            }

            foreach (var file in files)
            {
                download.waitingList.Enqueue(new DownloadContext(file));
            }

            download.Execute(download.OnStartDownload);

            return download;
        }

        /// <summary>
        /// 监听下载进度
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Runnable<List<DownloadContext>> ListenerProgres(Action<float> callback)
        {
            // Only one listener is kept; a later call replaces the earlier callback.
            this.progres_callback = callback;
            return this;
        }
        /// <summary>
        /// 开始下载
        /// </summary>
        /// <returns></returns>
        IEnumerator OnStartDownload()
        {
            Client.Console.WriteLine("runing download executed");
            OnStartNext();
            // WaitUntil polls HasCompletetion, and each poll also refreshes the progress callback.
            yield return new WaitUntil(HasCompletetion);

        }
        /// <summary>
        /// 判断是否下载完成
        /// </summary>
        /// <returns></returns>
        bool HasCompletetion()
        {
            OnUpdateDownloadProgress();
            return downloadState == DownloadState.Completed;
        }
        /// <summary>
        /// 刷新下载进度
        /// </summary>
        void OnUpdateDownloadProgress()
        {
            if (downloading.Count == 0 && waitingList.Count == 0)
            {
                return;
            }

            // Each finished file counts as 1 and each running file adds its own fraction; the sum
            // is divided by the total file count. E.g. 2 finished, one running at 0.5 and one
            // queued give (2 + 0.5) / 4 = 0.625.
            float progres = downloading.Sum(x => { return x.progress; }) + download_completion.Count;
            progres_callback?.Invoke(progres / ((download_completion.Count + downloading.Count) + waitingList.Count));
        }

        void OnStartNext()
        {
            if (waitingList.Count == 0 && downloading.Count == 0)
            {
                if (progres_callback != null)
                {
                    progres_callback.Invoke(1f);
                    progres_callback = null;
                }
                // Failed downloads stay in download_completion but are filtered out of the result
                // list.
                SetResult(download_completion.Where((x) =>
                {
                    return x.state == DownloadState.Completed;
                }).ToList());
                downloadState = DownloadState.Completed;
                return;

            }
            // Together with the recursive call below, this starts one file per call until ten are
            // running or the queue is empty.
            if (downloading.Count >= MAX_DOWNLOAD_COUNT || waitingList.Count == 0 )
            {
                return;
            }
            Client.Tools.StartCoroutine(DownloadFile(waitingList.Dequeue()));
            OnStartNext();
        }

        IEnumerator DownloadFile(DownloadContext unit)
        {
            //添加正在下载的
            downloading.Add(unit);
            yield return unit.Start();
            downloading.Remove(unit);
            download_completion.Add(unit);
            OnStartNext();
        }


        public override bool EnsureExecutedSuccessful()
        {
            // True when no finished download ended in a state other than Completed, which includes
            // an empty batch.
            return download_completion.Find((x) => { return x.state != DownloadState.Completed; }) == null;
        }

    }


}
