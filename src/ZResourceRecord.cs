/*
 * Holds one parsed version list: the version number, each bundle's info keyed by bundle name, each
 * asset's owning bundle, and each asset's dependency names. Init fills the three dictionaries from
 * JSON text. Save writes them back to a "resource" file under the path given to SetReadWritePath.
 * The lookup methods return null for unknown names. CopyFrom makes two records share the same
 * dictionaries, so a change made through either is seen by both.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

/// <summary>
/// 单个Resource记录类
/// </summary>
public class ZResourceRecord
{
    /// <summary>
    /// Keys are asset names with the extension removed by Init; the dependency dictionary uses the
    /// same keys.
    /// </summary>
    private Dictionary<string, ZAssetInfo> m_AssetInfos;
    private Dictionary<string, ZAssetDependencyInfo> m_AssetDependencyInfos;
    private Dictionary<ZAssetBundleName, ZAssetBundleInfo> m_AssetBundleInfos;
    private UInt32 m_Version;
    private string m_ReadWritePath;

    public ZResourceRecord()
    {
        ZAssetBundleNameComparer abNameComparer = new ZAssetBundleNameComparer();
        m_AssetInfos = new Dictionary<string, ZAssetInfo>();
        m_AssetDependencyInfos = new Dictionary<string, ZAssetDependencyInfo>();
        // Bundle keys are compared with ZAssetBundleNameComparer rather than default equality.
        m_AssetBundleInfos = new Dictionary<ZAssetBundleName, ZAssetBundleInfo>(abNameComparer);
        m_Version = 0;
    }
    /// <summary>
    /// 资源信息的集合
    /// </summary>
    public Dictionary<string, ZAssetInfo> AssetInfos
    {
        get
        {
            return m_AssetInfos;
        }
    }

    /// <summary>
    /// 包名的集合
    /// </summary>
    public Dictionary<ZAssetBundleName, ZAssetBundleInfo> AssetBundleInfos
    {
        get
        {
            return m_AssetBundleInfos;
        }
    }

    /// <summary>
    /// 依赖资源的集合
    /// </summary>
    public Dictionary<string, ZAssetDependencyInfo> AssetDependencyInfos
    {
        get
        {
            return m_AssetDependencyInfos;
        }
    }

    /// <summary>
    /// 版本号
    /// </summary>
    public UInt32 Version
    {
        get
        {
            return m_Version;
        }
        set
        { m_Version = value; }
    }

    public void CopyFrom(ZResourceRecord record)
    {
        // Assigns references, not copies, so afterwards both records share the dictionaries.
        // Version and the read-write path are left unchanged.
        this.m_AssetInfos = record.AssetInfos;
        this.m_AssetDependencyInfos = record.m_AssetDependencyInfos;
        this.m_AssetBundleInfos = record.AssetBundleInfos;
    }

    /// <summary>
    /// 记录内容是否为空
    /// </summary>
    public bool IsEmpty()
    {
        // True only when all three collections are empty; a record with bundles but no assets is
        // not empty.
        return (m_AssetInfos.Count == 0)
            && (m_AssetBundleInfos.Count == 0)
                && (m_AssetDependencyInfos.Count == 0);
    }

    /// <summary>
    /// 获取资源信息。
    /// </summary>
    /// <param name="assetName">资源名称。</param>
    /// <returns>要获取的资源信息。</returns>
    public ZAssetInfo GetAssetInfo(string assetName)
    {
        // Null or empty names throw; an unknown name returns null.
        if (string.IsNullOrEmpty(assetName))
        {
            throw new Exception("Asset name is invalid.");
        }

        ZAssetInfo assetInfo = null;
        if (m_AssetInfos.TryGetValue(assetName, out assetInfo))
        {
            return assetInfo;
        }

        return null;
    }

    /// <summary>
    /// 获取资源依赖信息。
    /// </summary>
    /// <param name="assetName">资源名称。</param>
    /// <returns>要获取的资源的依赖信息。</returns>
    public ZAssetDependencyInfo GetAssetDependencyInfo(string assetName)
    {
        if (string.IsNullOrEmpty(assetName))
        {
            throw new Exception("Asset name is invalid.");
        }

        ZAssetDependencyInfo assetDependencyInfo = null;
        if (m_AssetDependencyInfos.TryGetValue(assetName, out assetDependencyInfo))
        {
            return assetDependencyInfo;
        }

        return null;
    }

    /// <summary>
    /// 通过Assetbundle Name来获取包信息
    /// </summary>
    /// <param name="abName">Assetbundle Name</param>
    public ZAssetBundleInfo GetABInfo(ZAssetBundleName abName)
    {
        ZAssetBundleInfo abInfo = null;
        // A null key makes the dictionary throw; an unknown name returns null.
        if (this.AssetBundleInfos.TryGetValue(abName, out abInfo))
        {
            return abInfo;
        }

        return null;
    }       

    /// <summary>
    /// 设置读写路径
    /// </summary>
    public void SetReadWritePath(string path)
    {
        // Required before Save, which builds its file paths from it. Init and CopyFrom do not set
        // it.
        m_ReadWritePath = path;
    }

    /// <summary>
    /// 通过资源名称，移除所有包含的资源信息，避免重复整资源配置文件
    /// </summary>
    /// <param name="resourceName">资源名称</param>
    public void RemoveAssetForResourceName(ZAssetBundleName resourceName)
    {
        // Keys are collected first because a dictionary cannot be changed while it is enumerated.
        // The bundle's own entry in AssetBundleInfos stays.
        List<string> removeAssetList = new List<string>();
        List<string> removeList = new List<string>();
        foreach (var info in this.AssetInfos)
        {
            if (info.Value.AssetBundleName == resourceName)
            {
                removeAssetList.Add(info.Key);
            }
        }

        foreach (var info in removeAssetList)
        {
            removeList.Add(info);
            this.AssetInfos.Remove(info);
        }

        foreach (var info in removeList)
        {
            this.AssetDependencyInfos.Remove(info);
        }
    }

    public void Clear()
    {
        m_AssetInfos.Clear();
        m_AssetDependencyInfos.Clear();
        m_AssetBundleInfos.Clear();
    }

    public bool Init(string data)
    {
        // Init adds to the existing dictionaries without clearing them. It returns false for null
        // or empty text, or when parsing throws; entries added before the exception stay.
        if (data == null || string.IsNullOrEmpty(data)) return false;

        try
        {
            JSONObject jSONObject = JSONObject.Create(data);
            jSONObject.GetField(ref m_Version, "Version");
            JSONObject jSONObjectAb = jSONObject["AssetBundles"];
            if (jSONObjectAb.IsArray)
            {
                for (int i = 0; i < jSONObjectAb.Count; i++)
                {
                    var item = jSONObjectAb[i];
                    string name = null;
                    string variant = null;
                    string hash = null;
                    uint length = 0;
                    item.GetField(ref name, "Name");
                    item.GetField(ref variant, "Variant");
                    item.GetField(ref hash, "Hash");
                    item.GetField(ref length, "Length");
                    ZAssetBundleName assetBundleName = new ZAssetBundleName(name, variant);
                    // Every bundle starts as LoadFormCache; DiffRecord later switches
                    // install-folder bundles to LoadFromFile. A repeated bundle name makes Add
                    // throw, so Init returns false.
                    this.m_AssetBundleInfos.Add(assetBundleName, new ZAssetBundleInfo(assetBundleName, ZLoadType.LoadFormCache, length, hash, true));

                    var jsonAssets = item.GetField("Assets");
                    if (jsonAssets.IsArray)
                    {
                        for (int j = 0; j < jsonAssets.Count; j++)
                        {
                            var assetItem = jsonAssets[j];
                            string assetName = null;
                            assetItem.GetField(ref assetName, "Name");
                            // Example: "ui/icon.png" becomes "ui/icon", and a name with no dot is
                            // kept whole. An asset listed under two bundles stays with the first.
                            int index = assetName.LastIndexOf(".");
                            if (index != -1)
                                assetName = assetName.Remove(index); // 去掉后缀
                            if (!m_AssetInfos.ContainsKey(assetName))
                            {
                                this.m_AssetInfos.Add(assetName, new ZAssetInfo(assetName, assetBundleName));
                            }
                            if (assetItem.HasField("DependencyAssets"))
                            {
                                List<string> dependaccyAssets = new List<string>();
                                var jsongDependencyAssets = assetItem.GetField("DependencyAssets");
                                for (int k = 0; k < jsongDependencyAssets.Count; k++)
                                {
                                    dependaccyAssets.Add(jsongDependencyAssets[k].str);
                                }
                                // This Add has no duplicate check, so the same asset name
                                // appearing twice with DependencyAssets makes Init return false.
                                this.m_AssetDependencyInfos.Add(assetName, new ZAssetDependencyInfo(assetName, dependaccyAssets.ToArray()));
                            }
                        }
                    }
                }
            }

        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }

        return true;
    }

    public bool Save()
    {
        bool saved = false;

        try
        {
            // An empty record counts as saved, and no file is written.
            if (IsEmpty())
            {
                return true;
            }

            JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
            // The UInt32 version is widened to long for the JSON field.
            json.SetField("Version", (long)Version);
            JSONObject abjosn = new JSONObject(JSONObject.Type.ARRAY);
            json.AddField("AssetBundles", abjosn);
            foreach (var item in this.AssetBundleInfos)
            {
                JSONObject jsonBundle = new JSONObject(JSONObject.Type.OBJECT);
                jsonBundle.AddField("Name", item.Key.Name);
                if (item.Key.Variant != null)
                {
                    // Variant is omitted when it is null.
                    jsonBundle.AddField("Variant", item.Key.Variant);
                }
                jsonBundle.AddField("Length", item.Value.Length);
                jsonBundle.AddField("Hash", item.Value.ResourceHash128.ToString());
                JSONObject jsonAssets = new JSONObject(JSONObject.Type.ARRAY);
                jsonBundle.AddField("Assets", jsonAssets);

                // Assets are grouped under their bundle by scanning every asset for each bundle,
                // and every dependency entry for each match. Assets whose bundle is not in
                // AssetBundleInfos are not written.
                foreach (var asset in this.AssetInfos)
                {
                    if (asset.Value.AssetBundleName == item.Key)
                    {
                        JSONObject jsonAsset = new JSONObject(JSONObject.Type.OBJECT);
                        jsonAsset.AddField("Name", asset.Key);
                        foreach (var dependency in this.AssetDependencyInfos)
                        {
                            // Empty dependency lists are skipped, so after reloading, such an
                            // asset has no dependency entry.
                            if (dependency.Key == asset.Key && dependency.Value.GetDependencyAssetNames().Length > 0)
                            {
                                JSONObject jsonDependency = new JSONObject(JSONObject.Type.ARRAY);
                                foreach (string d in dependency.Value.GetDependencyAssetNames())
                                {
                                    jsonDependency.Add(d);
                                }
                                jsonAsset.AddField("DependencyAssets", jsonDependency);
                            }
                        }
                        jsonAssets.Add(jsonAsset);
                    }
                }

                abjosn.Add(jsonBundle);
            }
            string buffer = json.ToString();
            string path = ZPath.GetCombinePath(m_ReadWritePath, "resource");
            // Written to resource.bak first and moved over resource below, so a failed write
            // leaves the previous file as it was.
            File.WriteAllText(path + ".bak", buffer, Encoding.UTF8);
            saved = true;
        }
        catch (Exception exception)
        {
            Debug.LogWarning(string.Format("resource record save fail!!. e:{0}", exception.Message));
            saved = false;
        }

        if (saved)
        {
            string listpath = ZPath.GetCombinePath(m_ReadWritePath, "resource");
            string savepath = listpath + ".bak";
            try
            {
                // Returns false when the backup is gone or the delete or move throws; returns true
                // only after the move succeeds.
                if (!File.Exists(savepath))
                {
                    return false;
                }

                if (File.Exists(listpath))
                {
                    File.Delete(listpath);
                }

                File.Move(savepath, listpath);
                return true;
            }
            catch
            {
                return false;
            }

        }

        return false;
    }
}
