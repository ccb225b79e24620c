using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;
using static Game.Tests.Player;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// The resource pipeline: ZResourceManager -> ZResourceManagerEx -> ZResourceLoader and its agents,
    /// with shipped bundles (zips in StreamingAssets/ota) registered by ZResourceChecker from the list.
    [Collection("World")]
    public class ResourceTests : IDisposable
    {
        /// <summary>
        /// Each bundle name is both its file name in the read-only path and its Name in the list
        /// that InstallBundles writes.
        /// </summary>
        const string BundleA = "restest_a";
        const string BundleB = "restest_b";
        /// <summary>
        /// Load paths as callers pass them; the list names the same assets in lowercase with an
        /// assets/resources/ prefix and an extension, e.g. GreetingPath against
        /// "assets/resources/restests/bundled/greeting.txt".
        /// </summary>
        const string GreetingPath = "ResTests/Bundled/Greeting";
        const string CratePath = "ResTests/Bundled/Crate";
        const string FarewellPath = "ResTests/BundledB/Farewell";

        readonly ZResourceManagerEx _rm;
        /// <summary>
        /// Instances the tests made; Dispose destroys each one, whether or not bundles were
        /// installed.
        /// </summary>
        readonly List<Object> _created = new List<Object>();
        /// <summary>
        /// Contents of files from before InstallBundles overwrote them, keyed by path; null means
        /// the file did not exist, so Dispose deletes it rather than rewriting it.
        /// </summary>
        readonly Dictionary<string, byte[]> _savedFiles = new Dictionary<string, byte[]>();
        ZResourceRecord _savedRecord;
        ZResourceRecord _savedUpdateRecord;
        /// <summary>
        /// Set by InstallBundles; while it is false, Dispose leaves records, bundles and files
        /// alone.
        /// </summary>
        bool _installed;
        /// <summary>
        /// Set only when the read-only folder was missing: StreamingAssets itself if that was
        /// missing too, else the read-only path.
        /// </summary>
        string _createdFolder;

        public ResourceTests()
        {
            // The component FennoDorRuntime.AddGameCompoent adds; a booted game already has it.
            if (Object.FindObjectOfType<ZResourceComponent>() == null)
            {
                GameObject go = new GameObject();
                go.AddComponent<ZResourceComponent>();
                go.name = typeof(ZResourceComponent).ToString();
            }
            _rm = SingletonNew<ZResourceManagerEx>.Instance;
        }

        static ZResourceManager Res { get { return Singleton<ZResourceManager>.Instance; } }

        string ShippedPath(string name) { return Path.Combine(_rm.ReadOnlyPath, name); }

        /// Ships bundles A (a text and a prefab) and B (a text) with a list naming both, then lets the
        /// checker register them as a first run does (no saved record yet).
        void InstallBundles()
        {
            // The current records are kept here before being replaced with empty ones further
            // down.
            _savedRecord = _rm.ResourceRecord;
            _savedUpdateRecord = _rm.UpdateResourceRecord;
            _installed = true;
            if (!Directory.Exists(_rm.ReadOnlyPath))
                _createdFolder = Directory.Exists(Application.streamingAssetsPath) ? _rm.ReadOnlyPath : Application.streamingAssetsPath;
            Directory.CreateDirectory(_rm.ReadOnlyPath);
            // The saved record file is kept and then deleted, so the checker finds no saved
            // record, as on a first run.
            Save(ShippedPath("list"));
            Save(Path.Combine(_rm.ReadWritePath, "resource"));
            File.Delete(Path.Combine(_rm.ReadWritePath, "resource"));

            // The crate is the Resources Box prefab, so the bundled crate also has a Lid child.
            byte[] crate = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "ResTests", "Box.prefab"));
            byte[] a = Zip(new Dictionary<string, byte[]>
            {
                { "assets/resources/restests/bundled/greeting.txt", Encoding.UTF8.GetBytes("hello from bundle a") },
                { "assets/resources/restests/bundled/crate.prefab", crate },
            });
            byte[] b = Zip(new Dictionary<string, byte[]>
            {
                { "assets/resources/restests/bundledb/farewell.txt", Encoding.UTF8.GetBytes("bye from bundle b") },
            });
            File.WriteAllBytes(ShippedPath(BundleA), a);
            File.WriteAllBytes(ShippedPath(BundleB), b);
            // Each bundle gets a fixed hash and its zip's exact byte length, and lists the asset
            // names inside that zip.
            File.WriteAllText(ShippedPath("list"), "{\"Version\":1,\"AssetBundles\":["
                + "{\"Name\":\"" + BundleA + "\",\"Hash\":\"0123456789abcdef0123456789abcdef\",\"Length\":" + a.Length + ",\"Assets\":["
                + "{\"Name\":\"assets/resources/restests/bundled/greeting.txt\"},{\"Name\":\"assets/resources/restests/bundled/crate.prefab\"}]},"
                + "{\"Name\":\"" + BundleB + "\",\"Hash\":\"fedcba9876543210fedcba9876543210\",\"Length\":" + b.Length + ",\"Assets\":["
                + "{\"Name\":\"assets/resources/restests/bundledb/farewell.txt\"}]}]}");

            _rm.ResourceRecord = new ZResourceRecord();
            _rm.UpdateResourceRecord = new ZResourceRecord();
            _rm.SetReadWritePath(_rm.ReadWritePath);

            // A checker of its own: the game's own one ends with the session's OTA check.
            bool checkedDone = false;
            // The callback must run before InitCheckResources returns: the assert after it runs no
            // frames in between.
            new ZResourceChecker(_rm).InitCheckResources(() => checkedDone = true);
            Assert.True(checkedDone);
        }

        void Save(string path)
        {
            // A second Save of the same path would replace the first value; InstallBundles calls
            // Save once per path.
            _savedFiles[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        static byte[] Zip(Dictionary<string, byte[]> entries)
        {
            using (MemoryStream m = new MemoryStream())
            {
                // leaveOpen keeps the MemoryStream readable after the archive is disposed, and
                // disposing it finishes the zip, so ToArray comes after this block.
                using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
                {
                    foreach (KeyValuePair<string, byte[]> e in entries)
                    {
                        using (Stream s = zip.CreateEntry(e.Key).Open())
                        {
                            s.Write(e.Value, 0, e.Value.Length);
                        }
                    }
                }
                return m.ToArray();
            }
        }

        T LoadAsync<T>(string path, bool needInstantiate) where T : Object
        {
            bool done = false;
            T result = null;
            // The callback gets null for a path that exists nowhere, as the last assert of the
            // Resources test expects.
            Res.CreateAsync<T>(path, needInstantiate, t => { result = t; done = true; });
            Assert.True(PlayerLoopHost.RunUntil(() => done, 60));
            // Only instantiated GameObjects are tracked; a template loaded without instantiation
            // is not destroyed.
            if (result is GameObject && needInstantiate) _created.Add(result);
            return result;
        }

        /// <summary>
        /// Returns how often the callback ran; the five extra frames after the first call give a
        /// second call time to be counted.
        /// </summary>
        int Preload(params string[] names)
        {
            int calls = 0;
            _rm.PreloadResources(new List<string>(names), () => calls++, null);
            PlayerLoopHost.RunUntil(() => calls > 0, 60);
            PlayerLoopHost.RunFrames(5);
            return calls;
        }

        public void Dispose()
        {
            foreach (Object o in _created) Object.Destroy(o);
            if (!_installed) return;

            // Bundles are unloaded before their files are deleted and the old records come back.
            _rm.UnloadAsset(new ZAssetBundleName(BundleA), true);
            _rm.UnloadAsset(new ZAssetBundleName(BundleB), true);
            _rm.ResourceRecord = _savedRecord;
            _rm.UpdateResourceRecord = _savedUpdateRecord;
            File.Delete(ShippedPath(BundleA));
            File.Delete(ShippedPath(BundleB));
            foreach (KeyValuePair<string, byte[]> f in _savedFiles)
            {
                if (f.Value == null) File.Delete(f.Key);
                else File.WriteAllBytes(f.Key, f.Value);
            }
            // The created folder goes only if no files remain anywhere in it.
            if (_createdFolder != null && Directory.GetFiles(_createdFolder, "*", SearchOption.AllDirectories).Length == 0)
                Directory.Delete(_createdFolder, true);
            // Destroy takes effect at the end of a frame, so one frame runs before the next test.
            PlayerLoopHost.Step();
        }

        [Fact]
        public void PreloadCallsBackOnceAndUnknownNamesDoNotHoldItUp()
        {
            InstallBundles();
            // Before a preload, a bundled asset cannot be had synchronously.
            Assert.Null(Res.CreateSync<TextAsset>(GreetingPath));

            // Three names, one of them absent from the list, still give exactly one callback.
            Assert.Equal(1, Preload(BundleA, "restest_unknown", BundleB));
            Assert.Equal("hello from bundle a", Res.CreateSync<TextAsset>(GreetingPath).text);
            Assert.Equal("bye from bundle b", Res.CreateSync<TextAsset>(FarewellPath).text);

            Assert.Equal(1, Preload("restest_unknown"));
        }

        [Fact]
        public void ResourcesTextAndPrefabLoadAndPrefabInstantiates()
        {
            // No bundles installed: these load from Resources.
            Assert.Equal("note from resources", Res.CreateSync<TextAsset>("ResTests/Note").text);

            GameObject template = Res.CreateSync<GameObject>("ResTests/Box");
            GameObject box = Res.CreateSync<GameObject>("ResTests/Box", true);
            _created.Add(box);
            Assert.NotNull(template);
            // With instantiation the caller gets a copy, never the template.
            Assert.NotSame(template, box);
            Assert.NotNull(box.transform.Find("Lid"));

            GameObject boxAsync = LoadAsync<GameObject>("ResTests/Box", true);
            Assert.NotSame(template, boxAsync);
            Assert.NotNull(boxAsync.transform.Find("Lid"));
            Assert.Null(LoadAsync<TextAsset>("ResTests/NoSuchAsset", false));
        }

        [Fact]
        public void ListedBundleIsReadFromItsShippedFile()
        {
            InstallBundles();

            // Two assets of one bundle asked for in the same frame: one agent reads it, the other waits.
            TextAsset greeting = null;
            GameObject crate = null;
            int done = 0;
            Res.CreateAsync<TextAsset>(GreetingPath, false, t => { greeting = t; done++; });
            Res.CreateAsync<GameObject>(CratePath, true, g => { crate = g; done++; });
            Assert.True(PlayerLoopHost.RunUntil(() => done == 2, 60));
            _created.Add(crate);

            Assert.Equal("hello from bundle a", greeting.text);
            Assert.NotNull(crate.transform.Find("Lid"));
            // Without instantiation the template comes back, not the instance made above.
            Assert.NotSame(Res.CreateSync<GameObject>(CratePath), crate);
        }

        [Fact]
        public void MissingBundleFileFailsAndLaterLoadsStillWork()
        {
            InstallBundles();
            // B's bytes are kept to be written back later in this test.
            byte[] b = File.ReadAllBytes(ShippedPath(BundleB));
            File.Delete(ShippedPath(BundleB));

            // With B's file gone its asset loads as null and its preload still calls back once,
            // while A keeps loading.
            Assert.Null(LoadAsync<TextAsset>(FarewellPath, false));
            Assert.Equal(1, Preload(BundleB));
            Assert.Equal("hello from bundle a", LoadAsync<TextAsset>(GreetingPath, false).text);

            File.WriteAllBytes(ShippedPath(BundleB), b);
            // Once the file is back the load succeeds, so the earlier failure did not stick.
            Assert.Equal("bye from bundle b", LoadAsync<TextAsset>(FarewellPath, false).text);
        }

        [Fact]
        public void AServerNamingANewerOtaVersionHasItsTableAndBundleDownloadedAndTheTablesNewRowShows()
        {
            GameServer.Server server = new GameServer.Server();
            string url = server.Start();
            string mainUrl = PlayerPrefs.GetString("main_url");
            string otaUrl = PlayerPrefs.GetString("ota_url");
            List<string> errors = new List<string>();
            Application.LogCallback onLog = CollectErrors(errors);
            // The game starts on version 66; the login below names 67.
            Assert.Equal(66u, _rm.ResourceRecord.Version);
            try
            {
                // The OTA root setting points at the server, whose login names version 67; the
                // check the boot began takes that version's list from there, then its bundles.
                PlayerPrefs.SetString("ota_url", url + "/ota");
                Assert.Equal(ZLoginLogic.LoginState.LOGIN_SUCCESS, LogIn(url));
                string desc = "A small cottage by the sea, freshly painted for the summer.";
                // Both the new translation and the music asset reaching BundleUnuse or later are
                // needed before the version is checked.
                Assert.True(WaitFor(() => Singleton<ZLocalizationManager>.Instance.Translate("TID_HOUSE_1_DESC") == desc
                    && _rm.CheckAssetState("Music/music_house_bg_1") >= ZResourceStatus.BundleUnuse));
                Assert.Equal(67u, _rm.ResourceRecord.Version);

                // The room list shows the house's new description.
                Click(Home, "UI/Home");
                Assert.True(TopIs("Main_Room_Chapter_Dialog"));
                PlayerLoopHost.RunFrames(3);
                Assert.Equal(desc, Top.transform.Find("Description").GetComponent<UnityEngine.UI.Text>().text);
                PopDialogsToHome();
                Assert.Empty(errors);
            }
            finally
            {
                // Undone in every case: the log hook, the server, the OTA root and the login on
                // the earlier server setting.
                Application.logMessageReceived -= onLog;
                server.Stop();
                PlayerPrefs.SetString("ota_url", otaUrl);
                LogIn(mainUrl);
            }
        }

        [Fact]
        public void ABundleThatKeepsFailingIsGivenUpAndTheUpdateStillCompletes()
        {
            // The updater is built while RetryTime is 0, and the manager's value is put back right
            // after.
            float retryTime = _rm.RetryTime;
            _rm.RetryTime = 0;
            ZResourceUpdater updater = new ZResourceUpdater(_rm);
            _rm.RetryTime = retryTime;
            GameObject helper = new GameObject();
            updater.AddUpdaterAgentHelper(helper.AddComponent<ZUpdateAgentHelper>());
            int failures = 0;
            bool complete = false;
            updater.ResourceUpdateChange += (task, error) => { if (error != null) failures++; };
            updater.ResourceUpdateAllComplete += () => complete = true;
            // A bundle name that cannot be downloaded; the test expects four failed tries, after
            // which the task is given up and the all-complete event still fires.
            updater.AddResourceUpdate(new ZAssetBundleName("restest_missing"), 10, new Hash128(), 0);
            updater.CheckResourceComplete();
            updater.UpdateResources();
            try
            {
                // The updater is only advanced by these manual Update calls, one per stepped
                // frame.
                Assert.True(WaitFor(() => { updater.Update(Time.deltaTime, Time.unscaledDeltaTime); return complete; }));
                Assert.Equal(4, failures);
            }
            finally
            {
                updater.Shutdown();
                Object.Destroy(helper);
            }
        }

        [Fact]
        public void DownloadLandsAtItsPathOrReportsFailure()
        {
            if (Object.FindObjectOfType<ZDownloadComponent>() == null)
            {
                GameObject go = new GameObject();
                go.AddComponent<ZDownloadComponent>();
                go.name = typeof(ZDownloadComponent).ToString();
            }
            ZDownloadManager downloads = SingletonNew<ZDownloadManager>.Instance;
            string dir = Path.Combine(Application.persistentDataPath, "restest-download");
            string source = Path.Combine(dir, "remote", "list");
            string saved = Path.Combine(dir, "local", "list.bak");
            Directory.CreateDirectory(Path.GetDirectoryName(source));
            File.WriteAllText(source, "remote list");
            // The handlers count only events carrying this tag, so other downloads on the shared
            // manager are ignored.
            object tag = new object();
            List<string> reports = new List<string>();
            EventHandler<ZDownloadEventArgs> success = (s, e) => { if (e.UserData == tag) reports.Add("ok " + e.DownloadPath); };
            EventHandler<ZDownloadEventArgs> failure = (s, e) => { if (e.UserData == tag) reports.Add("failed " + e.DownloadPath); };
            downloads.DownloadSuccess += success;
            downloads.DownloadFailure += failure;
            try
            {
                downloads.AddDownload(saved, ZPath.GetRemotePath(source), tag);
                // The second source does not exist; each download reports once, and the wait needs
                // both reports.
                downloads.AddDownload(saved + "2", ZPath.GetRemotePath(source + "_missing"), tag);
                Assert.True(PlayerLoopHost.RunUntil(() => reports.Count == 2, 60));

                Assert.Contains("ok " + saved, reports);
                Assert.Contains("failed " + saved + "2", reports);
                Assert.Equal("remote list", File.ReadAllText(saved));
                // A failed download leaves no file at its target path.
                Assert.False(File.Exists(saved + "2"));
            }
            finally
            {
                downloads.DownloadSuccess -= success;
                downloads.DownloadFailure -= failure;
                Directory.Delete(dir, true);
            }
        }
    }
}
