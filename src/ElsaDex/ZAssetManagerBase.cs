using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.IO;
using Object = UnityEngine.Object;

namespace ElsaDex {
    public abstract class ZAssetManagerBase<T> : Singleton<T> where T : ZAssetManagerBase<T> {
        private const int DEFAULT_MAX_CONCURRENT_REQUESTS = 1;
        private const float INTERVAL = 0.1f;
        public int MaxConcurrentRequests { get; set; }

        // #### Unity Event Functions
        private void CreateAssetDirectory() {
            var assetDirectory = GetAssetDirectory();
            if (!File.Exists(assetDirectory)) {
                // CreateDirectory also creates any missing parent folders and does nothing if the
                // directory already exists.
                Directory.CreateDirectory(assetDirectory);
            }
        }

        void Awake() {
            CreateAssetDirectory();
        }

        /// <summary>
        /// A single WaitForSeconds is built once and reused for every 0.1-second poll, so no new
        /// one is allocated each wait.
        /// </summary>
        WaitForSeconds _wait = new WaitForSeconds(INTERVAL);
        IEnumerator Start() {
            // Zero means the limit was never set, so it falls back to 1. A value set before Start
            // runs is kept.
            if (MaxConcurrentRequests == 0) {
                MaxConcurrentRequests = DEFAULT_MAX_CONCURRENT_REQUESTS;
            }

            while (true) {
                // When every slot is taken, the loop checks again every 0.1 seconds instead of
                // every frame.
                while (_executingRequests.Count >= MaxConcurrentRequests) {
                    yield return _wait;
                }

                // Requests are taken from the end of the list, so the newest runs first: after
                // enqueueing A, B, C, C starts before B and A.
                var lastIndex = _queuedRequests.Count - 1;
                if (lastIndex >= 0) {
                    var request = _queuedRequests[lastIndex];
                    _queuedRequests.RemoveAt(lastIndex);
                    StartCoroutine(DownloadCoroutine(request));
                }

                // At most one request is started per frame, even when several slots are free.
                yield return null;
            }
        }
        // #### Unity Event Functions

        // #### Virtuals
        /// <summary>
        /// 에셋이 저장되는 디렉토리 경로를 구함.
        /// </summary>
        /// <returns></returns>
        protected abstract string GetAssetDirectory();

        /// <summary>
        /// 요청 결과에 응답할 오브젝트를 구함.
        /// </summary>
        /// <returns></returns>
        protected abstract Result CreateResult(WWW www);
        // #### Virtuals

        protected string GetFilePath(string fileName) {
            return string.Format("{0}/{1}", GetAssetDirectory(), fileName);
        }

        List<Request> _queuedRequests = new List<Request>();
        List<Request> _executingRequests = new List<Request>();

        protected void Enqueue(Request request) {
            _queuedRequests.Add(request);
        }

        /// <summary>
        /// This searches from the end and moves only the match nearest the end to the last
        /// position, which is the next one Start takes. With [A,B,C], promoting A gives [B,C,A];
        /// promoting C changes nothing.
        /// </summary>
        protected void PromoteRequestToHighest(string url) {
            for (var i = _queuedRequests.Count - 1; i > -1; i--) {
                if (_queuedRequests[i].url == url) {
                    if (i != _queuedRequests.Count - 1) {
                        Request promotedRequest = _queuedRequests[i];
                        _queuedRequests.Remove(promotedRequest);
                        _queuedRequests.Add(promotedRequest);
                    }
                    break;
                }
            }
        }

        IEnumerator DownloadCoroutine(Request request) {
            // The request is added before the first yield, so Start counts it against the limit
            // for the whole download.
            _executingRequests.Add(request);

            var www = new WWW(request.url);
            yield return www;

            if (string.IsNullOrEmpty(www.error)) {
                if (request.onDone != null) {
                    // CreateResult is only called when there is an onDone callback; onError gets
                    // no details about the error.
                    Result result = CreateResult(www);
                    request.onDone(result);
                }
            } else {
                if (request.onError != null) {
                    request.onError();
                }
            }

            // It may be important to release memory fast. WWW class allocates up-to 1.5*sizeOfBytes.
            www.Dispose();

            // Removing the request frees its slot, and Start can then begin another download.
            _executingRequests.Remove(request);
        }

        /// <summary>
        /// MD5 과정을 거쳐 생성된 해쉬 값 반환.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        protected string GetMd5Hash(string input) {
            // Returns the 16-byte MD5 digest of the UTF-8 input as 32 lowercase hex characters.
            // For example, the byte 0x0A becomes "0a".
            var md5 = MD5.Create();
            var md5Hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));

            // byte 배열을 hex 포멧 문자열 포멧으로 바꿈.
            var sb = new StringBuilder();
            for (var i = 0; i < md5Hash.Length; i++) {
                sb.Append(md5Hash[i].ToString("x2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only removes leading and trailing whitespace; the URL is not otherwise changed.
        /// </summary>
        protected string GetCorrectUrl(string url) {
            url = url.Trim();
            return url;
        }

        protected class Request {
            public string url;
            public Action<Result> onDone;
            public Action onError;
        }

        /// <summary>
        /// The WWW is disposed right after onDone returns, so CreateAssetFromReceivedData must be
        /// called inside the onDone callback while the data is still there.
        /// </summary>
        protected abstract class Result {
            protected WWW _usedWWW;

            protected Result(WWW www) {
                _usedWWW = www;
            }

            public abstract object CreateAssetFromReceivedData();
        }
    }
}
