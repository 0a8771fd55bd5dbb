/*
 * Keeps loaded asset bundles in one shared table keyed by bundle name, so code can store a bundle
 * once, look it up later and unload it. GetInstance creates the shared instance on first access
 * under a lock, but the insert, lookup and remove methods take no lock. RemoveAssetBundle drops
 * one bundle from the table and unloads it, and UnloadAssetBundles unloads every stored bundle and
 * then starts an empty table.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;

public class AssetBundleManager
{
    private static AssetBundleManager sInstance = null;
    private static readonly System.Object padlock = new System.Object();
    
    /// <summary>
    /// Maps each bundle's name to the AssetBundle itself, and each name can appear only once.
    /// </summary>
    Hashtable m_assetBundles;
    
    //Singleton Pattern
    public AssetBundleManager()
    {
        m_assetBundles = new Hashtable();
    }  
    
    public static AssetBundleManager GetInstance
    {
        get
        {
            lock (padlock)
            {
                if (sInstance == null)
                {
                    sInstance = new AssetBundleManager();
                    
                }
                
                return sInstance;
            }
        }
    }
    
    /// <summary>
    /// Returns the stored bundle on success. If a bundle with the same name is already stored, it
    /// returns null and neither stores nor unloads the new one. i_assetBundle must not be null,
    /// because its name is read first.
    /// </summary>
    public AssetBundle InsertAssetBundle(AssetBundle i_assetBundle)
    {
        if (m_assetBundles.Contains(i_assetBundle.name))
        {
            Debug.Log("AssetBundleManager is aleady contains " + i_assetBundle.name);
            return null;
        }
        m_assetBundles.Add(i_assetBundle.name, i_assetBundle);
        return m_assetBundles[i_assetBundle.name] as AssetBundle;
    }
    
    /// <summary>
    /// Returns null for an unknown name instead of throwing.
    /// </summary>
    public AssetBundle GetAssetBundle(string i_assetBundleName)
    {
        if (!m_assetBundles.Contains(i_assetBundleName))
            return null;
        
        return m_assetBundles[i_assetBundleName] as AssetBundle;
    }
    
    public void RemoveAssetBundle(AssetBundle i_assetBundle)
    {
        if (m_assetBundles.Contains(i_assetBundle.name))
        {
            m_assetBundles.Remove(i_assetBundle.name);
            // Unload(true) also destroys objects already loaded from the bundle.
            i_assetBundle.Unload(true);
        }
        else
            Debug.Log("AssetBundleManager not contains " + i_assetBundle.name);
    }

    public void UnloadAssetBundles()
    {
        if (m_assetBundles != null)
        {
            foreach (DictionaryEntry entry in m_assetBundles)
            {
                if ( entry.Key == null )
                    continue;
                
                AssetBundle assetBundle = (m_assetBundles[entry.Key] as AssetBundle);
                
                if ( assetBundle == null )
                    continue;
                
                assetBundle.Unload(true);
            }
            // Swapping in a new table after the loop avoids changing the Hashtable while it is
            // being enumerated.
            m_assetBundles = new Hashtable();
        }

    }
}
