/*
 * Keeps the static tables that asset loading shares, and edits the bundle manifest that maps asset
 * names to bundles. At Start the manifest, a BundleData text asset under Resources, is read into
 * bundleElements as one BundleElement per asset. AssetLoader searches that list to find an asset's
 * bundle and version. The onCreate methods rewrite the manifest and raise a bundle's version each
 * time it is written again. The Load methods here read straight from Resources and pass the result
 * to the request's callback, while loaders and loadedObjects hold the AssetLoader instances and
 * opened bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// Server root that AssetLoader and LevelLoader put in front of bundle, icon and texture paths.
    /// It is set in Awake, so it stays null until a manager has woken.
    /// </summary>
    public static string url;

    /// <summary>
    /// Holds one entry per asset listed in the manifest. Start rebuilds it, and
    /// AssetLoader.GetBundleElementByName scans it in order, so the first entry with a given name
    /// wins.
    /// </summary>
    public static List<BundleElement> bundleElements = new List<BundleElement>();
    /// <summary>
    /// Maps each opened AssetBundle to the asset name that caused its download, not to the bundle
    /// name. AssetLoader both reads and fills this table.
    /// </summary>
    public static Dictionary<string, UnityEngine.Object> loadedObjects = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Active loaders keyed by resource name; AssetLoader.Kill removes its own entry.
    /// </summary>
    public static Dictionary<string, AssetLoader> loaders = new Dictionary<string, AssetLoader>();
    
    /// <summary>
    /// The shared Global read by the static debug code and by AssetLoader; Awake must have set it
    /// before AssetDebugLog runs.
    /// </summary>
    public static Global glb;

    void Awake()
    {
        glb = Global.instance;
        url = Global.StaticServerUrl;
    }

    /// <summary>
    /// Loads synchronously from Resources and passes the object to the handler, which gets null
    /// when no asset has that name, then returns null. When isLoadTestCar is set, nothing is loaded
    /// and the handler is never called.
    /// </summary>
    public AssetLoader LoadAssetElement(AssetBundleElementToLoad element)
    {
        if (!glb.isLoadTestCar)
        {
            AssetDebugLog("LoadAssetElement has been invoked");
            element.handler.Invoke(Resources.Load(element.name));
            return null;
        }
        return null;
    }

    /// <summary>
    /// Loads from the Resources path textures/&lt;name&gt;. A missing asset, or one that is not a
    /// Texture, reaches the handler as null. Returns null because no AssetLoader is made.
    /// </summary>
    public AssetLoader LoadTexture(TextureToLoad texture)
    {
        AssetDebugLog("LoadAssetElement has been invoked");
        texture.textureHandler.Invoke(Resources.Load("textures/"+texture.name) as Texture);
        return null;
    }

    /// <summary>
    /// Loads icons/&lt;name&gt; from Resources and hands it to IconToLoad.OnTextureLoaded, which
    /// stores it and calls the icon handler if one is set.
    /// </summary>
    public AssetLoader LoadIcon( IconToLoad icon )
    {
        AssetDebugLog("LoadAssetElement has been invoked");
        icon.OnTextureLoaded(Resources.Load("icons/"+icon.name));
        return null;
    }

    public void CancelAllLoads()
    {
        // The loaders are copied out first because ForceKill ends in Kill, which removes the
        // loader from this dictionary. Removing entries while the dictionary is being enumerated
        // would throw.
        var loadersList = new AssetLoader[loaders.Count];
        var i = 0;
        foreach(var loader in loaders)
        {
            loadersList[i++] = loader.Value;
        }

        for (var j=0; j<loadersList.Length; ++j)
        {
            loadersList[j].ForceKill();
        }
    }

    /// <summary>
    /// Records every given object under one bundle name in the manifest. An empty selection is
    /// logged and nothing is written.
    /// </summary>
    public static void onCreateNewBundle(UnityEngine.Object[] elements, string bundleName)
    {
        if (elements.Length < 1)
        {
            RacingLog.LogError("0 objects selected");
            return;
        }

        var bundle = new Hashtable();
        var xmlDoc = new XmlDocument { XmlResolver = null };
        xmlDoc.LoadXml(GetXmlSource());

        foreach (var elem in elements)
        {
            try
            {
                print("Adding " + elem.name + " in " + bundleName);
                // Hashtable.Add throws ArgumentException on a repeated key. A second object with
                // the same name is therefore logged and left out, and the rest are still added.
                bundle.Add(elem.name, bundleName);
            }
            catch (ArgumentException)
            {
            	print("Failed to add " + elem.name + " in " + bundleName);
            }
        }

        // Saves once for the whole set. The bundle's node is replaced, so objects that are no
        // longer in the selection drop out of it.
        SaveBundleInfo(xmlDoc, bundle, bundleName);
    }

    /// <summary>
    /// Gives each object its own bundle, named &lt;object name&gt;.unity3d, and saves the manifest
    /// once per object.
    /// </summary>
    public static void onCreateBundlePerObject(UnityEngine.Object[] elements)
    {
        if (elements.Length < 1)
        {
            RacingLog.LogError("0 objects selected");
            return;
        }

        var bundle = new Hashtable();
        var xmlDoc = new XmlDocument { XmlResolver = null };
        xmlDoc.LoadXml(GetXmlSource());

        foreach (var elem in elements)
        {
            try
            {
                print("Adding " + elem.name);
                bundle.Add(elem.name, elem.name + ".unity3d");

                // The same xmlDoc is reused, so each save also keeps the nodes written for earlier
                // objects in this loop.
                SaveBundleInfo(xmlDoc, bundle, elem.name + ".unity3d");

                // Cleared so that the next object's node holds only that object.
                bundle.Clear();
            }
            catch (ArgumentException)
            {
                print("Failed to add " + elem.name);
            }
        }
    }

    /// <summary>
    /// Replaces the node named bundleName under the manifest root with a new node that has one
    /// child element per key in bundle. It then writes the whole manifest to BundleData.xml in the
    /// project's Resources folder, the asset that GetXmlSource loads.
    /// </summary>
    public static void SaveBundleInfo(XmlDocument xmlDoc, Hashtable bundle, string bundleName)
    {
        var root = xmlDoc.DocumentElement;

        var node = root.SelectSingleNode(bundleName);
        // Version rule: an existing node with version="3" is rewritten as 4. A new node, or one
        // without a version attribute, gets 0. int.Parse throws on a non-numeric value.
        var version = 0;

        if (node != null)
        {
            print("Deleting node");
            var verAttribute = node.Attributes["version"];
            if (verAttribute == null)
            {
                print("Can't find version in " + bundleName);
            }
            else
            {
                version = int.Parse(verAttribute.Value) + 1;
            }

            // The old node is removed and the new one appended, so a rewritten bundle moves to the
            // end of the root.
            root.RemoveChild(node);

         }
        else
        {
            print("There is no node " + bundleName);
        }

        // bundleName becomes the element name, so it must be a valid XML name. SelectSingleNode
        // above looks the node up by the same string.
        node = xmlDoc.CreateNode(XmlNodeType.Element, bundleName, null);

        
        foreach (DictionaryEntry elem in bundle)
        {
            // Only the keys are written. The Hashtable values are not stored, because the parent
            // node already names the bundle.
            var element = xmlDoc.CreateElement(elem.Key.ToString());
            node.AppendChild(element);
        }

        var attribute = xmlDoc.CreateAttribute("version");
        attribute.Value = version.ToString();
        node.Attributes.Append(attribute);

        root.AppendChild(node);
        xmlDoc.Save(Application.dataPath + "/Resources/BundleData.xml");

    }

    void Start()
    {

        // Cleared first because the list is static and outlives this component; without this, each
        // new manager would append a second copy of every entry.
        bundleElements.Clear();

        var doc = new XmlDocument { XmlResolver = null };
        doc.LoadXml(GetXmlSource());

        var root = doc.DocumentElement;
        var nodes = root.ChildNodes;

        // Each child of the root is a bundle node that carries its version, and each of its
        // children names one asset in that bundle.
        foreach ( XmlNode node in nodes )
        {
            var subElements = node.ChildNodes;
            var versionAttr = node.Attributes["version"];
            var version = 0;

            if (versionAttr == null)
            {
                print("Can't find version");
            }
            else
            {
                version = int.Parse(versionAttr.Value);
            }

            foreach ( XmlNode elem in subElements)
            {
                // Every asset in a bundle shares that bundle's version, which AssetLoader passes
                // to the download cache.
                bundleElements.Add(new BundleElement(elem.Name, node.Name, version));
            }
        }
    }

    /// <summary>
    /// Holds the last manifest text read; GetXmlSource reloads it on every call.
    /// </summary>
    static string xmlSource = "";

    static string GetXmlSource()
    {
        // When no BundleData text asset exists, Resources.Load returns null and the ToString call
        // throws.
        xmlSource = Resources.Load("BundleData", typeof(TextAsset)).ToString();
        return xmlSource;
    }

    /// <summary>
    /// Prints only when the shared Global has asset-bundle debugging turned on. glb must already
    /// have been set by Awake.
    /// </summary>
    public static void AssetDebugLog(string msg)
    {
        if (!glb.isAssetBundleDebug)
        {
            return;
        }

        print(msg);
	}
}



public class AssetBundleElementToLoad
{
    
    public Action<UnityEngine.Object> handler;
    public string name;

    public AssetBundleElementToLoad( string newName, Action<UnityEngine.Object> completeHandler)
    {
        handler = completeHandler;
        name = newName;
    }
}

public class TextureToLoad
{

    public Action<UnityEngine.Object> textureHandler;
    public string name;

    public TextureToLoad(string newName, Action<UnityEngine.Object> completeHandler )
    {
        name = newName;
        textureHandler = completeHandler;
    }
}

public class IconToLoad
{
    public IconHandler iconHandler;
    public string name;
    /// <summary>
    /// The tint defaults to white. The third constructor forces the given colour to be opaque,
    /// while the fourth keeps its alpha.
    /// </summary>
    public Color color = Color.white;
    public GameObject parent;
    public Texture loadedTexture;

    public IconToLoad(string newName, GameObject newParent, IconHandler handler)
    {
        name = newName;
        iconHandler = handler;
        parent = newParent;
    }


    public IconToLoad(string newName, IconHandler handler)
    {
        name = newName;
        iconHandler = handler;
    }


    public IconToLoad(string newName, GameObject newParent, IconHandler handler, Color newColor)
    {
        name = newName;
        iconHandler = handler;
        parent = newParent;
        color = newColor;
        color.a = 1f;
    }


    /// <summary>
    /// For an icon whose texture is already in hand. No handler is set, so OnTextureLoaded would
    /// only store a texture.
    /// </summary>
    public IconToLoad(string newName, GameObject newParent, Color newColor, Texture texture)
    {
        name = newName;
        parent = newParent;
        color = newColor;
        loadedTexture = texture;
    }

    /// <summary>
    /// Called by both the Resources path and AssetLoader.LoadIconFromWWW. A non-Texture object is
    /// stored as null, and the handler receives the whole request so it can read parent and color.
    /// </summary>
    public void OnTextureLoaded(UnityEngine.Object texture)
    {
        loadedTexture = texture as Texture;

        if (iconHandler != null)
        {
            iconHandler(this);
        }
    }

}

/// <summary>
/// A read-only manifest row: an asset name, the bundle holding it and that bundle's version.
/// </summary>
public class BundleElement
{
    string name;
    string bundle;
    int version;

    public BundleElement( string newName, string bundleName, int bundleVersion)
    {
        name = newName;
        bundle = bundleName;
        version = bundleVersion;
    }

    public string GetName()
    {
        return name;
    }

    public string GetBundle()
    {
        return bundle;
    }

    public int GetVersion()
    {
        return version;
    }
} 
